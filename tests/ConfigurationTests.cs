/*
 * Tests that settings saved by one RedmineConfigurationBuilder are read back by later ones through
 * the workbook, and that the status button clears them. Each test starts a fresh in-memory Excel
 * application and calls StartTests.Start with it before making any builder. The second test calls
 * Start again after saving, and it clicks the status button on the ribbon that call returns.
 */
using System;
using RedmineToolBar.Redmine.Configuration;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace RedmineToolBar.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ConfigureKeepsQueryAndIsReadBack()
        {
            var application = new Excel.Application();
            StartTests.Start(application);
            // The first builder saves only a query, and the second saves server settings and a
            // last update. Reading all of them back shows that a later Save keeps values it was
            // not given.
            var first = new RedmineConfigurationBuilder();
            first.GetRedmineConfiguration();
            first.SetQuery("7", "Open bugs", "3").Save();

            var lastUpdate = new DateTime(2026, 12, 1, 9, 30, 15);
            var second = new RedmineConfigurationBuilder();
            second.GetRedmineConfiguration();
            second.SetURL("http://redmine.test").SetUser("jsmith").SetPwd("secret").SetLastUpdate(lastUpdate).Save();

            var config = new RedmineConfigurationBuilder().GetRedmineConfiguration();
            Assert.Equal("http://redmine.test", config.Url);
            Assert.Equal("jsmith", config.User);
            Assert.Equal("secret", config.Pwd);
            // The password must not be readable as given in A3 of the RedmineConfiguration sheet.
            // That sheet must also exist, because looking up a missing sheet name throws.
            Assert.DoesNotContain("secret", (string)application.ActiveWorkbook.Worksheets["RedmineConfiguration"].Range["A3"].Value2);
            Assert.Equal("7", config.QueryId);
            Assert.Equal("Open bugs", config.QueryName);
            Assert.Equal("3", config.QueryProjectId);
            // This is an exact comparison, so the stored time must keep its whole seconds.
            Assert.Equal(lastUpdate, config.LastUpdate);
        }

        [Fact]
        public void DisconnectClearsSettings()
        {
            var application = new Excel.Application();
            StartTests.Start(application);
            new RedmineConfigurationBuilder().SetURL("http://redmine.test").SetUser("jsmith").SetPwd("secret").SetQuery("7", "Open bugs", "").Save();
            var ribbon = StartTests.Start(application);
            Assert.True(ribbon.btnStatus.Enabled);

            // After the click the stored URL and query are gone, and the ribbon shows the
            // unconfigured state: query setup disabled and the server label hidden.
            ribbon.btnStatus.PerformClick();

            var builder = new RedmineConfigurationBuilder();
            Assert.False(builder.isWorkbookConnected());
            Assert.Null(builder.GetRedmineConfiguration().QueryId);
            Assert.False(ribbon.btnSetupQuery.Enabled);
            Assert.False(ribbon.lblServer.Visible);
        }
    }
}
