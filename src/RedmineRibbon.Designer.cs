using RedmineToolBar.Properties;

namespace RedmineToolBar
{
    partial class RedmineRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        public RedmineRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tabRedmine = this.Factory.CreateRibbonTab();
            this.grpSetup = this.Factory.CreateRibbonGroup();
            this.btnConfig = this.Factory.CreateRibbonButton();
            this.btnSetupQuery = this.Factory.CreateRibbonButton();
            this.btnStatus = this.Factory.CreateRibbonButton();
            this.grpUpdate = this.Factory.CreateRibbonGroup();
            this.btnUpdate = this.Factory.CreateRibbonButton();
            this.separator1 = this.Factory.CreateRibbonSeparator();
            this.lblServer = this.Factory.CreateRibbonLabel();
            this.lblQuery = this.Factory.CreateRibbonLabel();
            this.lblLastUpdate = this.Factory.CreateRibbonLabel();
            // 
            // tabRedmine
            // 
            this.tabRedmine.Label = Resources.RedmineLabel;
            this.tabRedmine.Groups.Add(this.grpSetup);
            this.tabRedmine.Groups.Add(this.grpUpdate);
            // 
            // grpSetup
            // 
            this.grpSetup.Label = Resources.SetupGroupLabel;
            this.grpSetup.Items.Add(this.btnConfig);
            this.grpSetup.Items.Add(this.btnSetupQuery);
            this.grpSetup.Items.Add(this.btnStatus);
            // 
            // btnConfig
            // 
            this.btnConfig.Label = Resources.btnConfigLabel;
            this.btnConfig.Image = Resources.Administrative_Tools_50;
            this.btnConfig.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnConfig_Click);
            // 
            // btnSetupQuery
            // 
            this.btnSetupQuery.Label = Resources.btnSetupQueryLabel;
            this.btnSetupQuery.Image = Resources.Data_Configuration_50;
            this.btnSetupQuery.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSetupQuery_Click);
            // 
            // btnStatus
            // 
            this.btnStatus.Label = Resources.btnStatusNotConnectedLabel;
            this.btnStatus.Image = Resources.Disconnected_32;
            this.btnStatus.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnStatus_Click);
            // 
            // grpUpdate
            // 
            this.grpUpdate.Label = Resources.UpdateGroupLabel;
            this.grpUpdate.Items.Add(this.btnUpdate);
            this.grpUpdate.Items.Add(this.separator1);
            this.grpUpdate.Items.Add(this.lblServer);
            this.grpUpdate.Items.Add(this.lblQuery);
            this.grpUpdate.Items.Add(this.lblLastUpdate);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Label = Resources.btnUpdateLabel;
            this.btnUpdate.Image = Resources.Downloading_Updates_50;
            this.btnUpdate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnUpdate_Click);
            // 
            // RedmineRibbon
            // 
            this.Tabs.Add(this.tabRedmine);
        }

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabRedmine;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpSetup;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnConfig;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSetupQuery;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnStatus;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpUpdate;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnUpdate;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lblServer;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lblQuery;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lblLastUpdate;
    }
}
