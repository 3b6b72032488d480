// Stand-in for Excel as the add-in's host program, not Excel itself: a window for a new workbook (or
// the workbook file named second on the command line) that loads the add-in named first, shows its
// ribbon as Windows Forms controls and each worksheet's cells in a grid, a tab per sheet.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelStandIn
{
    public class Host : Form
    {
        private readonly Excel.Application application;
        private readonly RibbonBase[] ribbons;
        private readonly FlowLayoutPanel ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly TabControl sheetTabs = new TabControl { Dock = DockStyle.Fill };

        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Excel.Application();
            string book = args.Length > 1 ? Path.GetFullPath(args[1]) : null;
            if (File.Exists(book))
                Open(application.ActiveWorkbook, book);
            var window = new Host(application, LoadAddIn(Assembly.LoadFrom(Path.GetFullPath(args[0])), application));
            if (book != null)
                window.FormClosed += (sender, e) => Save(application.ActiveWorkbook, book);
            System.Windows.Forms.Application.Run(window);
        }

        // The workbook file, cells as XML, is opened at start and saved when the window closes.
        private static void Open(Excel.Workbook workbook, string path)
        {
            foreach (var element in XElement.Load(path).Elements())
            {
                string name = (string)element.Attribute("name");
                var sheet = workbook.Worksheets.FirstOrDefault(s => s.Name == name) ?? workbook.Worksheets.Add();
                sheet.Name = name;
                foreach (var cell in element.Elements())
                    sheet.Values[((int)cell.Attribute("row"), (int)cell.Attribute("column"))] = Convert.ChangeType(
                        cell.Value, (TypeCode)Enum.Parse(typeof(TypeCode), (string)cell.Attribute("type")), CultureInfo.InvariantCulture);
            }
        }

        private static void Save(Excel.Workbook workbook, string path) =>
            new XElement("workbook", workbook.Worksheets.Select(sheet => new XElement("sheet", new XAttribute("name", sheet.Name),
                sheet.Values.Where(cell => cell.Value != null).Select(cell => new XElement("cell",
                    new XAttribute("row", cell.Key.row), new XAttribute("column", cell.Key.column),
                    new XAttribute("type", Type.GetTypeCode(cell.Value.GetType())), cell.Value))))).Save(path);

        // Creates the add-in and its ribbons and raises Startup, as Excel and VSTO do when Excel starts.
        public static RibbonBase[] LoadAddIn(Assembly addIn, Excel.Application application)
        {
            var type = addIn.GetTypes().First(t => t.IsSubclassOf(typeof(AddInBase)));
            ((AddInBase)Activator.CreateInstance(type, new Microsoft.Office.Tools.Excel.ApplicationFactory(application), null)).Load();
            return RibbonCollectionBase.Loaded;
        }

        private Host(Excel.Application application, RibbonBase[] ribbons)
        {
            this.application = application;
            this.ribbons = ribbons;
            Text = "Excel stand-in - Book1";
            Size = new Size(1100, 650);
            Controls.Add(sheetTabs);
            Controls.Add(ribbonPanel);
            ShowWorkbook();
        }

        // Shows the ribbons and sheets anew, after each click.
        private void ShowWorkbook()
        {
            ribbonPanel.Controls.Clear();
            foreach (var tab in ribbons.SelectMany(ribbon => ribbon.Tabs))
            {
                ribbonPanel.Controls.Add(new Label { Text = tab.Label, Font = new Font(Font, FontStyle.Bold), AutoSize = true });
                foreach (var group in tab.Groups)
                {
                    var items = new FlowLayoutPanel { Location = new Point(6, 20), AutoSize = true, WrapContents = false };
                    items.Controls.AddRange(group.Items.Where(item => item.Visible).Select(Show).ToArray());
                    var box = new GroupBox { Text = group.Label, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    box.Controls.Add(items);
                    ribbonPanel.Controls.Add(box);
                }
            }
            int selected = sheetTabs.SelectedIndex;
            sheetTabs.TabPages.Clear();
            foreach (var sheet in application.ActiveWorkbook.Worksheets)
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersWidth = 50 };
                grid.ColumnCount = Math.Max(26, sheet.Values.Keys.Select(cell => cell.column).DefaultIfEmpty().Max());
                grid.RowCount = Math.Max(30, sheet.Values.Keys.Select(cell => cell.row).DefaultIfEmpty().Max());
                for (int c = 0; c < grid.ColumnCount; c++)
                    grid.Columns[c].HeaderText = c < 26 ? ((char)('A' + c)).ToString() : (c + 1).ToString();
                for (int r = 0; r < grid.RowCount; r++)
                    grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
                foreach (var cell in sheet.Values)
                    grid[cell.Key.column - 1, cell.Key.row - 1].Value = cell.Value;
                var page = new TabPage(sheet.Name);
                page.Controls.Add(grid);
                sheetTabs.TabPages.Add(page);
            }
            sheetTabs.SelectedIndex = Math.Max(selected, 0);
        }

        private Control Show(RibbonControl item)
        {
            var button = item as RibbonButton;
            if (button == null)
                return new Label { Text = item is RibbonSeparator ? "" : item.Label, AutoSize = true, Enabled = item.Enabled, Margin = new Padding(3, 6, 3, 6) };
            var control = new Button { Text = button.Label, Image = button.Image, TextImageRelation = TextImageRelation.ImageAboveText, AutoSize = true, Enabled = button.Enabled };
            control.Click += (sender, e) =>
            {
                button.PerformClick();
                // The ribbon and grids are snapshots, so they are rebuilt after each click; Excel
                // shows changes as they happen.
                BeginInvoke((Action)ShowWorkbook);
            };
            return control;
        }
    }
}
