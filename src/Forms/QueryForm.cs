/*
 * Dialog that binds the given queries to a list that shows each one's name, with a check box
 * preset from the stored exclude-description setting. After it closes, Query is the selected item
 * and ExcludeDescription is the box's state.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RedmineToolBar.Model;

namespace RedmineToolBar.Forms
{
    // Lists the server's saved queries by name, for the one whose issues are downloaded.
    public class QueryForm : DialogForm
    {
        private readonly ListBox lstQueries = new ListBox { DisplayMember = "name", Height = 150 };
        private readonly CheckBox chkExcludeDescription = new CheckBox { Text = "Exclude description", AutoSize = true };

        public QueryForm(List<RedmineQuery> queries, bool excludeDescription) : base("Redmine query", 240)
        {
            lstQueries.DataSource = queries;
            chkExcludeDescription.Checked = excludeDescription;
            AddField("Query", lstQueries);
            // The empty label keeps the check box in the second column, under the list.
            AddField("", chkExcludeDescription);
            AddButtons();
        }

        /// <summary>
        /// Null when nothing is selected, as with an empty list.
        /// </summary>
        public RedmineQuery Query => (RedmineQuery)lstQueries.SelectedItem;
        public bool ExcludeDescription => chkExcludeDescription.Checked;
    }
}
