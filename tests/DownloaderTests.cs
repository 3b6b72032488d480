/*
 * Tests RedmineDownloader against a FakeRedmine that each test creates through Server() and
 * disposes at the end. The tests cover reading saved queries, a wrong password reaching the caller
 * as an HTTP 401, and an update writing issues one per row starting at A1. The update test sets up
 * the builder on a fresh in-memory Excel application after StartTests.Start, then checks cells
 * through the sheet's Range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RedmineToolBar.Redmine.Configuration;
using RedmineToolBar.Redmine.Downloader;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace RedmineToolBar.Tests
{
    public class DownloaderTests
    {
        /// <summary>
        /// There are two queries: 9 with a null project and 8 in project 1.
        /// </summary>
        private const string Queries = "{\"queries\":[{\"id\":9,\"name\":\"All open\",\"is_public\":true,\"project_id\":null}," +
            "{\"id\":8,\"name\":\"Open in Alpha\",\"is_public\":true,\"project_id\":1}],\"total_count\":2}";

        /// <summary>
        /// Issue 1 fills every field except due_date. Issue 2 has no assigned_to key, start or due
        /// date, and has a null description and estimated_hours, so it shows how missing and null
        /// values are written.
        /// </summary>
        private const string Issues = "{\"issues\":[" +
            "{\"id\":1,\"project\":{\"id\":1,\"name\":\"Alpha\"},\"tracker\":{\"id\":1,\"name\":\"Bug\"},\"status\":{\"id\":1,\"name\":\"New\"}," +
            "\"priority\":{\"id\":2,\"name\":\"Normal\"},\"author\":{\"id\":1,\"name\":\"Admin\"},\"assigned_to\":{\"id\":1,\"name\":\"Admin\"}," +
            "\"subject\":\"Login page crashes\",\"description\":\"Stack trace\",\"start_date\":\"2026-01-05\",\"due_date\":null," +
            "\"done_ratio\":20,\"estimated_hours\":3.5,\"created_on\":\"2026-12-01T10:00:00Z\",\"updated_on\":\"2026-12-02T10:00:00Z\"}," +
            "{\"id\":2,\"project\":{\"id\":1,\"name\":\"Alpha\"},\"tracker\":{\"id\":3,\"name\":\"Support\"},\"status\":{\"id\":1,\"name\":\"New\"}," +
            "\"priority\":{\"id\":2,\"name\":\"Normal\"},\"author\":{\"id\":1,\"name\":\"Admin\"},\"subject\":\"Write user guide\"," +
            "\"description\":null,\"done_ratio\":0,\"estimated_hours\":null,\"created_on\":\"2026-12-03T10:00:00Z\",\"updated_on\":\"2026-12-03T10:00:00Z\"}" +
            "],\"total_count\":2,\"offset\":0,\"limit\":1000000}";

        // Redmine answers the plain URL for a query of no project, and 404 there for a project's query.
        private static FakeRedmine Server() => new FakeRedmine(new Dictionary<string, string>
        {
            ["/queries.json"] = Queries,
            ["/issues.json?query_id=9&limit=1000000"] = Issues,
            ["/issues.json?query_id=8&project_id=1&limit=1000000"] = Issues,
        });

        [Fact]
        public void SetupQueryReadsQueries()
        {
            using (var server = Server())
            {
                var queries = new RedmineDownloader(new RedmineConfiguration { Url = server.Url, User = "jsmith", Pwd = "secret" }).GetRedmineQuery();

                // Each expected string joins id, name and project_id with spaces, so the null
                // project leaves "9 All open " ending in a space.
                Assert.Equal(new[] { "9 All open ", "8 Open in Alpha 1" }, queries.Select(q => q.id + " " + q.name + " " + q.project_id));
            }
        }

        [Fact]
        public void WrongPasswordSurfacesAs401()
        {
            using (var server = Server())
            {
                var error = Assert.Throws<WebException>(() =>
                    new RedmineDownloader(new RedmineConfiguration { Url = server.Url, User = "jsmith", Pwd = "wrong" }).GetRedmineQuery());

                // The 401 reaches the caller as a WebException, which the ribbon handlers catch
                // and show as a message.
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
            }
        }

        [Theory]
        [InlineData("9", "", false)]
        [InlineData("8", "1", true)]
        public void UpdateWritesIssuesIntoRows(string queryId, string projectId, bool excludeDescription)
        {
            using (var server = Server())
            {
                var application = new Excel.Application();
                var sheet = (Excel.Worksheet)application.ActiveSheet;
                // O1 is the description column; a value put there first shows whether the update
                // overwrites it.
                sheet.Range["O1"].Value2 = "earlier";
                StartTests.Start(application);
                var builder = new RedmineConfigurationBuilder();
                builder.SetURL(server.Url).SetUser("jsmith").SetPwd("secret").SetQuery(queryId, "Open", projectId).SetExcludeDescription(excludeDescription);

                builder.GetDownloader().UpdateSheet(Globals.Factory.GetVstoObject(sheet));

                var cells = sheet.Range;
                // Row 1 is the first issue. Cells[n] of A1:O1 is the n-th cell of row 1, so
                // Cells[3] is C1, holding "Bug". The null due_date leaves J1 empty, id and
                // done_ratio come back as numbers, and start_date comes back as its text.
                Assert.Equal(new object[] { 1, "Alpha", "Bug", "New", "Normal", "Login page crashes", "Admin", "Admin", "2026-01-05", null, 20, 3.5 },
                    Enumerable.Range(1, 12).Select(column => (object)cells["A1:O1"].Cells[column].Value2));
                // Issue 2 goes on row 2.
                Assert.Equal(2, cells["A2"].Value2);
                // The missing assigned_to is written as an empty string, not left as an empty
                // cell.
                Assert.Equal("", cells["H2"].Value2);
                // The null estimated_hours is written as 0.0.
                Assert.Equal(0.0, cells["L2"].Value2);
                // With descriptions excluded, O1 keeps "earlier"; otherwise the first issue's
                // description replaces it.
                Assert.Equal(excludeDescription ? "earlier" : "Stack trace", cells["O1"].Value2);
                // There are only two issues, so row 3 stays empty.
                Assert.Null(cells["A3"].Value2);
            }
        }
    }
}
