/*
 * Click handlers for the four ribbon buttons. Each handler makes a fresh
 * RedmineConfigurationBuilder, and all but the status button first call GetRedmineConfiguration on
 * it. A handler then sets values through chained setters that end in Save, and finally moves the
 * ribbon to the state the action reaches. A failure from the server, while reading queries or
 * updating the sheet, is shown in a message box and ends the handler before anything is saved or
 * the ribbon changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using RedmineToolBar.Forms;
using RedmineToolBar.Model;
using RedmineToolBar.Properties;
using RedmineToolBar.Redmine.Configuration;
using RedmineToolBar.Utility;
using Excel = Microsoft.Office.Interop.Excel;

namespace RedmineToolBar
{
    public partial class RedmineRibbon
    {
        private void btnConfig_Click(object sender, RibbonControlEventArgs e)
        {
            var builder = new RedmineConfigurationBuilder();
            var config = builder.GetRedmineConfiguration();
            using (var form = new ConfigurationForm(config.Url, config.User, config.Pwd))
            {
                // Cancel, or closing the window, leaves both the stored settings and the ribbon as
                // they were.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Only the three server settings are given here; the configuration tests show that
                // a saved query and last update survive such a Save.
                builder.SetURL(form.Url).SetUser(form.User).SetPwd(form.Pwd).Save();
            }
            RibbonUtility.SetEnable(RibbonStatus.CONFIGURED);
        }

        private void btnSetupQuery_Click(object sender, RibbonControlEventArgs e)
        {
            var builder = new RedmineConfigurationBuilder();
            var config = builder.GetRedmineConfiguration();
            List<RedmineQuery> queries;
            try
            {
                // A failure here, such as the 401 a wrong password gives in the tests, ends the
                // handler with a message and no dialog.
                queries = builder.GetDownloader().GetRedmineQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.RedmineLabel, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (var form = new QueryForm(queries, config.ExcludeDescription))
            {
                // Query is null when the list has no selection, for example when the server
                // returns no queries.
                if (form.ShowDialog() != DialogResult.OK || form.Query == null)
                {
                    return;
                }
                builder.SetQuery(form.Query.id.ToString(), form.Query.name, form.Query.project_id)
                    .SetExcludeDescription(form.ExcludeDescription).Save();
            }
            RibbonUtility.SetEnable(RibbonStatus.CONNECTED_TO_QUERY);
        }

        private void btnUpdate_Click(object sender, RibbonControlEventArgs e)
        {
            var builder = new RedmineConfigurationBuilder();
            builder.GetRedmineConfiguration();
            try
            {
                // The issues go into whichever sheet is active, wrapped as a VSTO worksheet.
                builder.GetDownloader().UpdateSheet(Globals.Factory.GetVstoObject((Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.RedmineLabel, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The timestamp is saved only after the sheet was written without error.
            builder.SetLastUpdate(DateTime.Now).Save();
            RibbonUtility.SetEnable(RibbonStatus.CONNECTED_TO_QUERY);
        }

        private void btnStatus_Click(object sender, RibbonControlEventArgs e)
        {
            // The tests show that this clears the stored URL and query and returns the ribbon to
            // its unconfigured look.
            new RedmineConfigurationBuilder().Disconnect();
        }
    }
}
