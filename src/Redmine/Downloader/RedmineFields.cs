/*
 * Each issue takes one row, with its fields spread from column A (id) to column O (description) in
 * the order below.
 */
namespace RedmineToolBar.Redmine.Downloader
{
    // The worksheet column, counted from 1, of each issue field that UpdateSheet writes.
    public static class RedmineFields
    {
        public const int id = 1;
        public const int project = 2;
        public const int tracker = 3;
        public const int status = 4;
        public const int priority = 5;
        public const int subject = 6;
        public const int author = 7;
        public const int assigned_to = 8;
        public const int start_date = 9;
        public const int due_date = 10;
        public const int done_ratio = 11;
        public const int estimated_hours = 12;
        public const int created_on = 13;
        public const int updated_on = 14;
        /// <summary>
        /// Column O; the tests expect a value already there to stay when descriptions are excluded.
        /// </summary>
        public const int description = 15;
    }
}
