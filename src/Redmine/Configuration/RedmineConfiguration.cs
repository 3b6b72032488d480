/*
 * Holds Redmine connection and query settings, and pairs each setting with a cell address in
 * column A of the worksheet named by REDMINE_SHEET_NAME, using rows 1 through 8.
 */
using System;

namespace RedmineToolBar.Redmine.Configuration
{
    public class RedmineConfiguration
    {
        public string Url { get; set; }
        public string User { get; set; }
        public string Pwd { get; set; }
        public string QueryId { get; set; }
        public string QueryName { get; set; }
        public string QueryProjectId { get; set; }
        public bool ExcludeDescription { get; set; }
        public DateTime LastUpdate { get; set; }

        public String URL_RANGE = "A1";
        public String USER_RANGE = "A2";
        public String PWD_RANGE = "A3";
        public String QUERY_ID_RANGE = "A4";
        public String QUERY_NAME_RANGE = "A5";
        public String QUERY_PROJECT_ID_RANGE = "A6";
        public String REDMINE_SHEET_NAME = "RedmineConfiguration";
        /// <summary>
        /// Rows 7 and 8 continue after row 6 even though they are declared after the sheet name, so
        /// the settings occupy contiguous rows.
        /// </summary>
        public String EXCLUDE_DESCRIPTION_RANGE = "A7";
        public String LAST_UPDATE_RANGE = "A8";
    }
}
