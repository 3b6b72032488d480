/*
 * Registers the startup handler, which picks one of three ribbon states from the stored
 * configuration: not configured if the workbook is not connected, configured if it is connected
 * but no query is selected, and connected to a query otherwise.
 */
using System;
using RedmineToolBar.Redmine.Configuration;
using RedmineToolBar.Utility;

namespace RedmineToolBar
{
    public partial class ThisAddIn
    {
        // Sets the ribbon from the configuration stored in the active workbook.
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            var builder = new RedmineConfigurationBuilder();
            if (!builder.isWorkbookConnected())
            {
                RibbonUtility.SetEnable(RibbonStatus.NOT_CONFIGURED);
            }
            else if (!builder.isQuerySelected())
            {
                RibbonUtility.SetEnable(RibbonStatus.CONFIGURED);
            }
            else
            {
                RibbonUtility.SetEnable(RibbonStatus.CONNECTED_TO_QUERY);
            }
        }

        private void InternalStartup()
        {
            // This runs from FinishInitialization, so the handler is attached before Startup is
            // raised.
            this.Startup += new EventHandler(ThisAddIn_Startup);
        }
    }
}
