/*
 * Switches the ribbon's controls among three display states given by a RibbonStatus value.
 * SetEnable reaches the single ribbon through Globals.Ribbons.Ribbon1. It sets which buttons are
 * enabled, the status button's image and label, and the text and visibility of the server, query
 * and last-update labels. Both configured states read the stored settings afresh through
 * RedmineConfigurationBuilder on every call, so the labels reflect the settings only as of the
 * most recent call.
 */
using RedmineToolBar.Redmine.Configuration;
using RedmineToolBar.Properties;
namespace RedmineToolBar.Utility
{
    public static class RibbonUtility
    {
        /// <summary>
        /// Any RibbonStatus value other than the three handled cases matches no branch and leaves
        /// the ribbon as it was.
        /// </summary>
        public static void SetEnable(RibbonStatus status)
        {
            var ribbon = Globals.Ribbons.Ribbon1;
            switch (status)
            {
                case RibbonStatus.NOT_CONFIGURED:
                    {
                        ribbon.btnConfig.Enabled = true;
                        ribbon.btnSetupQuery.Enabled = false;
                        ribbon.btnUpdate.Enabled = false;
                        ribbon.btnStatus.Image = Resources.Disconnected_32;
                        ribbon.btnStatus.Label = Resources.btnStatusNotConnectedLabel;
                        ribbon.btnStatus.Enabled = false;
                        // The texts are reset to their bare prefixes as well as hidden, so no
                        // server, query or timestamp from an earlier state stays in the labels.
                        ribbon.lblServer.Label = "server: ";
                        ribbon.lblQuery.Label = "query: ";
                        ribbon.lblLastUpdate.Label = "Last Update: ";
                        ribbon.lblServer.Visible = false;
                        ribbon.lblQuery.Visible = false;
                        ribbon.lblLastUpdate.Visible = false;
                        ribbon.separator1.Visible = false;
                    }
                    break;
                // No query is in use here, so the query and last-update labels are hidden.
                case RibbonStatus.CONFIGURED:
                    {
                        ribbon.btnConfig.Enabled = true;
                        ribbon.btnSetupQuery.Enabled = true;
                        // Updating stays disabled until a query is connected, and only
                        // CONNECTED_TO_QUERY enables btnUpdate and the status button.
                        ribbon.btnUpdate.Enabled = false;
                        ribbon.btnStatus.Image = Resources.Disconnected_32;
                        ribbon.btnStatus.Label = Resources.btnStatusNotConnectedLabel;
                        ribbon.btnStatus.Enabled = false;
                        var builder = new RedmineConfigurationBuilder();
                        var config = builder.GetRedmineConfiguration();
                        ribbon.lblServer.Label = "server:" + config.Url;
                        ribbon.lblServer.Visible = true;
                        ribbon.lblQuery.Visible = false;
                        ribbon.lblLastUpdate.Visible = false;
                        // separator1 is shown in both configured states and hidden only when
                        // nothing is configured.
                        ribbon.separator1.Visible = true;
                    }
                    break;
                case RibbonStatus.CONNECTED_TO_QUERY:
                    {
                        ribbon.btnConfig.Enabled = true;
                        ribbon.btnSetupQuery.Enabled = true;
                        ribbon.btnUpdate.Enabled = true;
                        ribbon.btnStatus.Image = Resources.Connected_32;
                        ribbon.btnStatus.Label = Resources.btnStatusConnectedLabel;
                        ribbon.btnStatus.Enabled = true;
                        var builder = new RedmineConfigurationBuilder();
                        var config = builder.GetRedmineConfiguration();
                        ribbon.lblServer.Label = "server: " + config.Url;
                        ribbon.lblQuery.Label = "query: " + config.QueryName;
                        // LastUpdate is rendered with its own ToString(), with no format given.
                        ribbon.lblLastUpdate.Label = "Last Update: " + config.LastUpdate.ToString();
                        ribbon.lblServer.Visible = true;
                        ribbon.lblQuery.Visible = true;
                        ribbon.lblLastUpdate.Visible = true;
                        ribbon.separator1.Visible = true;
                    }
                    break;
            }
        }
    }
}
