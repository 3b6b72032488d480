/*
 * Plain property-only classes describe an issue record and its nested reference objects. Each
 * reference type carries an id and a name, and CustomField also carries a value. RootObject wraps
 * a list of issues with three integer counters. No type holds logic, and the lowercase,
 * underscore-separated names are kept as they stand, so any code that binds them by name to
 * outside field names relies on that exact spelling.
 */
using System.Collections.Generic;

namespace RedmineToolBar.Model
{
    public class Status
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class Tracker
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class CustomField
    {
        public string value { get; set; }
        public string name { get; set; }
        public int id { get; set; }
    }

    public class AssignedTo
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class Project
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class Author
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class Priority
    {
        public string name { get; set; }
        public int id { get; set; }
    }

    public class Issue
    {
        /// <summary>
        /// Dates such as updated_on, start_date, due_date and created_on are held as raw strings,
        /// and nothing here parses them.
        /// </summary>
        public string updated_on { get; set; }
        public int done_ratio { get; set; }
        public Status status { get; set; }
        public Tracker tracker { get; set; }
        public List<CustomField> custom_fields { get; set; }
        public string subject { get; set; }
        public string start_date { get; set; }
        public string description { get; set; }
        public string created_on { get; set; }
        public AssignedTo assigned_to { get; set; }
        public Project project { get; set; }
        public Author author { get; set; }
        public int id { get; set; }
        public Priority priority { get; set; }
        public string due_date { get; set; }
        /// <summary>
        /// This is a value type, so when nothing sets it, it reads 0 rather than null; the same
        /// holds for done_ratio and id.
        /// </summary>
        public double estimated_hours { get; set; }
    }

    public class RootObject
    {
        public List<Issue> issues { get; set; }
        public int total_count { get; set; }
        public int limit { get; set; }
        public int offset { get; set; }
    }
}
