using ExcelStandIn;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// The add-in keeps its host and ribbon in static Globals, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RedmineToolBar.Tests
{
    public class StartTests
    {
        // Loads the add-in into the workbook as the stand-in host does when Excel starts.
        internal static RedmineRibbon Start(Excel.Application application)
        {
            Host.LoadAddIn(typeof(ThisAddIn).Assembly, application);
            return Globals.Ribbons.Ribbon1;
        }

        [Fact]
        public void NewWorkbookIsNotConfigured()
        {
            var ribbon = Start(new Excel.Application());

            Assert.True(ribbon.btnConfig.Enabled);
            Assert.False(ribbon.btnSetupQuery.Enabled);
            Assert.False(ribbon.btnUpdate.Enabled);
            Assert.Equal("Not Connected", ribbon.btnStatus.Label);
        }

        [Fact]
        public void StoredConfigurationSetsRibbon()
        {
            var application = new Excel.Application();
            var sheet = application.ActiveWorkbook.Worksheets.Add();
            sheet.Name = "RedmineConfiguration";
            sheet.Range["A1"].Value2 = "http://redmine.test";
            sheet.Range["A2"].Value2 = "jsmith";
            sheet.Range["A3"].Value2 = "secret";

            var ribbon = Start(application);
            Assert.True(ribbon.btnSetupQuery.Enabled);
            Assert.False(ribbon.btnUpdate.Enabled);
            Assert.Equal("server:http://redmine.test", ribbon.lblServer.Label);

            // The second Start reloads the add-in so it rereads the sheet with query cells A4 to
            // A6 filled; lblServer then has a space after the colon, unlike after the first load.
            sheet.Range["A4"].Value2 = 7.0;
            sheet.Range["A5"].Value2 = "Open bugs";
            sheet.Range["A6"].Value2 = "";
            ribbon = Start(application);
            Assert.True(ribbon.btnUpdate.Enabled);
            Assert.Equal("Connected", ribbon.btnStatus.Label);
            Assert.Equal("server: http://redmine.test", ribbon.lblServer.Label);
            Assert.Equal("query: Open bugs", ribbon.lblQuery.Label);
        }
    }
}
