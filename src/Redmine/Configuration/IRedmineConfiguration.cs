using System;

namespace RedmineToolBar.Redmine.Configuration
{
    // What each setter of RedmineConfigurationBuilder returns, so that settings can be chained before Save.
    public interface IRedmineConfiguration
    {
        IRedmineConfiguration SetURL(string URL);
        IRedmineConfiguration SetUser(string user);
        IRedmineConfiguration SetPwd(string pwd);
        IRedmineConfiguration SetQuery(string id, string name, string projectID);
        IRedmineConfiguration SetExcludeDescription(bool value);
        IRedmineConfiguration SetLastUpdate(DateTime value);
        void Save();
    }
}
