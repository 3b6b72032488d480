// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel), not Excel itself: only the
// members the add-in calls, with a workbook whose cells are kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbook ActiveWorkbook { get; } = new Workbook();

        // A new workbook's first sheet, "Sheet1", is the active one.
        public object ActiveSheet => ActiveWorkbook.Worksheets.First();
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        public Workbook()
        {
            Worksheets.Add();
        }
    }

    public class Sheets : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        // As in Excel, a name that no sheet has throws.
        public Worksheet this[object name] =>
            sheets.FirstOrDefault(sheet => sheet.Name == (string)name) ?? throw new COMException("Invalid index.");

        public Worksheet Add()
        {
            var sheet = new Worksheet { Name = "Sheet" + (sheets.Count + 1) };
            sheets.Add(sheet);
            return sheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        public string Name { get; set; }

        // Cell values by row and column, both counted from 1.
        internal Dictionary<(int row, int column), object> Values { get; } = new Dictionary<(int row, int column), object>();

        public Range Range => new Range(this, 1, 1, 1048576, 16384);
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row, column, lastRow, lastColumn;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        // The sheet's range at an address such as "A1" or "A3:XDF3".
        public Range this[string address]
        {
            get
            {
                var corners = address.Split(':').Select(Cell).ToArray();
                return new Range(sheet, corners[0].row, corners[0].column, corners.Last().row, corners.Last().column);
            }
        }

        // The n-th cell of the range, counted from 1 row by row.
        public Range this[int n]
        {
            get
            {
                int width = lastColumn - column + 1;
                int cellRow = row + (n - 1) / width, cellColumn = column + (n - 1) % width;
                return new Range(sheet, cellRow, cellColumn, cellRow, cellColumn);
            }
        }

        public Range Cells => this;

        // Reads the first cell; writes every cell. A date is kept as its OLE Automation number, as Excel does.
        public dynamic Value2
        {
            get
            {
                sheet.Values.TryGetValue((row, column), out object value);
                return value;
            }
            set
            {
                object stored = value is DateTime date ? date.ToOADate() : value;
                for (int r = row; r <= lastRow; r++)
                    for (int c = column; c <= lastColumn; c++)
                        sheet.Values[(r, c)] = stored;
            }
        }

        private static (int row, int column) Cell(string address)
        {
            int column = 0, i = 0;
            for (; char.IsLetter(address[i]); i++)
                column = column * 26 + char.ToUpperInvariant(address[i]) - 'A' + 1;
            return (int.Parse(address.Substring(i)), column);
        }
    }
}
