/*
 * Keeps one RedmineConfiguration in memory and mirrors it to named cells of a dedicated worksheet
 * in the active Excel workbook, creating that sheet when the builder is constructed if it is
 * missing. The setters change only the in-memory object and return the builder for chaining; Save
 * writes every field to its cell range, and Load reads the cells back into the same object. The
 * password is stored as base64 text encrypted with DPAPI for the current Windows user. Connection
 * state is checked by reloading and testing url, user and password for null, and Disconnect saves
 * an emptied configuration and switches the ribbon to its not-configured state.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using RedmineToolBar.Redmine.Downloader;
using RedmineToolBar.Utility;

namespace RedmineToolBar.Redmine.Configuration
{
    // Redmine Configuration class that model the configuration tab as an object
    public partial class RedmineConfigurationBuilder : IRedmineConfiguration
    {
        private Microsoft.Office.Tools.Excel.Worksheet ConfigWorksheet { get; set; }
        
        /// <summary>
        /// Shared by the setters, Save, Load and GetDownloader; Load overwrites its fields in
        /// place, while SaveNewConfiguration replaces the whole object.
        /// </summary>
        private RedmineConfiguration Configuration = new RedmineConfiguration();

        public RedmineConfigurationBuilder()
        {
            // Binds to whichever workbook is active at construction, and may add a sheet to it as
            // a side effect.
            ConfigWorksheet = GetConfigWorksheet();
        }

        public bool ConfigurationSheetExist()
        {
            Microsoft.Office.Tools.Excel.Worksheet sheet = null;
            try
            {
                // Indexing Worksheets by a name that does not exist throws, so a missing sheet
                // ends in the catch and leaves sheet null, giving false.
                sheet = Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets[this.Configuration.REDMINE_SHEET_NAME]);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
            if (sheet == null)
            {
                return false;
            }
            return true;
        }

        // The active workbook's configuration sheet, added when the workbook has none.
        private Microsoft.Office.Tools.Excel.Worksheet GetConfigWorksheet()
        {
            if (!ConfigurationSheetExist())
            {
                Excel.Worksheet sheet = Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets.Add();
                // The new sheet is renamed so that the lookup by name below finds it.
                sheet.Name = this.Configuration.REDMINE_SHEET_NAME;
            }
            return Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets[this.Configuration.REDMINE_SHEET_NAME]);
        }

        public RedmineConfiguration GetRedmineConfiguration()
        {
            // Reads from the sheet on every call, so setter values not yet saved are replaced,
            // except LastUpdate when its cell is empty.
            return Load();
        }

        /// <summary>
        /// Like the other setters, this changes memory only; Save must be called to persist it.
        /// </summary>
        public IRedmineConfiguration SetUser(string user)
        {
            this.Configuration.User = user;
            return this;
        }

        public IRedmineConfiguration SetURL(string URL)
        {
            this.Configuration.Url = URL;
            return this;
        }

        public IRedmineConfiguration SetPwd(string pwd)
        {
            this.Configuration.Pwd = pwd;
            return this;
        }

        public IRedmineConfiguration SetQuery(string id, string name, string projectID)
        {
            this.Configuration.QueryId = id;
            this.Configuration.QueryName = name;
            this.Configuration.QueryProjectId = projectID;
            return this;
        }
        /// <summary>
        /// Replaces the in-memory configuration with the given object, then writes all of its
        /// fields to the sheet.
        /// </summary>
        public void SaveNewConfiguration(RedmineConfiguration config)
        {
            this.Configuration = config;
            Save();
        }
        public void Save()
        {
            try
            {
                // Write all fields; the password only as encrypted for the current user
                ConfigWorksheet.Range[this.Configuration.PWD_RANGE].Value2 = ProtectPwd(this.Configuration.Pwd);
                ConfigWorksheet.Range[this.Configuration.URL_RANGE].Value2 = this.Configuration.Url;
                ConfigWorksheet.Range[this.Configuration.USER_RANGE].Value2 = this.Configuration.User;
                ConfigWorksheet.Range[this.Configuration.QUERY_ID_RANGE].Value2 = this.Configuration.QueryId;
                ConfigWorksheet.Range[this.Configuration.QUERY_NAME_RANGE].Value2 = this.Configuration.QueryName;
                ConfigWorksheet.Range[this.Configuration.QUERY_PROJECT_ID_RANGE].Value2 = this.Configuration.QueryProjectId;
                ConfigWorksheet.Range[this.Configuration.EXCLUDE_DESCRIPTION_RANGE].Value2 = this.Configuration.ExcludeDescription;
                // Value2 gives dates back as serial numbers (doubles), which is why Load converts
                // this cell with DateTime.FromOADate.
                ConfigWorksheet.Range[this.Configuration.LAST_UPDATE_RANGE].Value2 = this.Configuration.LastUpdate;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static string ProtectPwd(string pwd)
        {
            // A null password stays null, so an empty cell round-trips; otherwise the UTF-8 bytes
            // are encrypted for the current user and base64-encoded to fit in a text cell.
            return pwd == null ? null : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pwd), null, DataProtectionScope.CurrentUser));
        }

        private static string UnprotectPwd(string stored)
        {
            try
            {
                return stored == null ? null : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                // A password saved before it was encrypted, or by another user, is read as it stands.
                return stored;
            }
        }

        private RedmineConfiguration Load()
        {
            try
            {
                // Read all fields
                this.Configuration.Pwd = UnprotectPwd(ConfigWorksheet.Range[this.Configuration.PWD_RANGE].Value2);
                this.Configuration.Url = ConfigWorksheet.Range[this.Configuration.URL_RANGE].Value2;
                this.Configuration.User = ConfigWorksheet.Range[this.Configuration.USER_RANGE].Value2;

                var queryId = ConfigWorksheet.Range[this.Configuration.QUERY_ID_RANGE].Value2;

                if (queryId == null)
                {
                    this.Configuration.QueryId = null;
                }
                else
                {
                    // Keeps only the text before the first period, so a cell read as "17.0" gives
                    // "17", and a value with no period is kept whole.
                    this.Configuration.QueryId = Convert.ToString(queryId).Split('.')[0];
                }
                this.Configuration.QueryName = ConfigWorksheet.Range[this.Configuration.QUERY_NAME_RANGE].Value2;

                var queryProjectID = ConfigWorksheet.Range[this.Configuration.QUERY_PROJECT_ID_RANGE].Value2;

                if (queryProjectID == null)
                {
                    this.Configuration.QueryProjectId = null;
                }
                else
                {
                    this.Configuration.QueryProjectId = Convert.ToString(queryProjectID).Split('.')[0];

                }

                var excludeDescription = ConfigWorksheet.Range[this.Configuration.EXCLUDE_DESCRIPTION_RANGE].Value2;
                if (excludeDescription == null)
                {
                    // An empty cell defaults to excluding descriptions; Disconnect writes false
                    // explicitly, so a disconnected sheet reads back false, not this default.
                    this.Configuration.ExcludeDescription = true;
                }
                else
                {
                    this.Configuration.ExcludeDescription = Convert.ToBoolean(excludeDescription);
                }
                var lastUpdate = ConfigWorksheet.Range[this.Configuration.LAST_UPDATE_RANGE].Value2;
                // An empty cell leaves the LastUpdate already held in memory unchanged.
                if (lastUpdate != null)
                {
                    
                    // The serial value counts days, with the fractional part as the time of day,
                    // so .5 is noon.
                    this.Configuration.LastUpdate = DateTime.FromOADate(lastUpdate);
                }
                return this.Configuration;
            }
            catch (Exception e)
            {
                throw e;
            }
           
        }

        public RedmineDownloader GetDownloader()
        {
            // The downloader gets the configuration currently in memory, which matches the sheet
            // only after a Load or a Save.
            return new RedmineDownloader(this.Configuration);
        }

        public bool isWorkbookConnected()
        {
            // Reloading first makes the result depend on the saved sheet, not on unsaved setter
            // calls.
            Load();
            return this.Configuration.Url != null && this.Configuration.User != null && this.Configuration.Pwd != null;
        }

        public bool isQuerySelected()
        {
            // Unlike isWorkbookConnected this does not reload, and all three query values must be
            // non-null.
            return this.Configuration.QueryId != null && this.Configuration.QueryName != null && this.Configuration.QueryProjectId != null;
        }

        public IRedmineConfiguration SetExcludeDescription(bool value)
        {
            this.Configuration.ExcludeDescription = value;
            return this;
        }

        public bool Disconnect()
        {
            try
            {
                // Passing null password, url and user through Save writes null to those cells, so
                // a later isWorkbookConnected returns false.
                SaveNewConfiguration(new RedmineConfiguration()
                {
                    ExcludeDescription = false,
                    Pwd = null,
                    QueryId = null,
                    QueryName = null,
                    QueryProjectId = null,
                    Url = null,
                    User = null
                }
                    );
                // The ribbon is switched only after the save succeeded; an exception from either
                // call makes Disconnect return false.
                RibbonUtility.SetEnable(RibbonStatus.NOT_CONFIGURED);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public IRedmineConfiguration SetLastUpdate(DateTime value)
        {
            this.Configuration.LastUpdate = value;
            return this;
        }
    }
}
