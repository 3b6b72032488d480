/*
 * A property-only record of a query: its id, its name and a string project_id.
 */
namespace RedmineToolBar.Model
{
    public class RedmineQuery
    {
        public string project_id { get; set; }
        public string name { get; set; }
        public int id { get; set; }
    }
}
