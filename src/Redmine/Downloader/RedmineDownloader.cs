/*
 * Pulls saved queries and issue lists from a Redmine server's JSON API over HTTP, using the
 * configured user and password, and copies the issues into an Excel worksheet. GetRedmineQuery
 * reads the name, project and id of each entry in the "queries" array. UpdateSheet runs the
 * configured query through ExecuteQuery, which deserializes the whole response into RootObject,
 * and then writes one issue per worksheet row. Each download opens its own WebClient and reads the
 * server address and credentials from the RedmineConfiguration given to the constructor.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RedmineToolBar.Model;
using RedmineToolBar.Redmine.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace RedmineToolBar.Redmine.Downloader
{
  public class RedmineDownloader
  {
    /// <summary>
    /// These paths are appended to Config.Url. The {0} slot takes the query id and {1} takes the
    /// project id.
    /// </summary>
    private const string QUERIES = "/queries.json";
    private const string QUERY = "/issues.json?query_id={0}&limit=1000000";
    private const string QUERY_SINGLE_PRJ = "/issues.json?query_id={0}&project_id={1}&limit=1000000";

    private RedmineConfiguration Config { get; set; }

    public RedmineDownloader(RedmineConfiguration config)
    {
      Config = config;
    }

    /// <summary>
    /// A missing name or project_id becomes an empty string, but a missing id reaches Int32.Parse
    /// as "" and throws FormatException.
    /// </summary>
    public List<RedmineQuery> GetRedmineQuery()
    {
      List<RedmineQuery> queries = new List<RedmineQuery>();
      List<JToken> jList = DownloadRedmineElements(Config.Url + QUERIES, Config.User, Config.Pwd, "queries");
      foreach (var jToken in jList)
      {

        string name = ExtractValueFromJtoken(jToken, "name", "");
        string project_id = ExtractValueFromJtoken(jToken, "project_id", "");
        string id = ExtractValueFromJtoken(jToken, "id", "");

        queries.Add(new RedmineQuery { project_id = project_id, name = name, id = Int32.Parse(id) });

      }

      return queries;
    }

    /// <summary>
    /// Without a configured project id, a WebException from the first URL propagates unchanged. A
    /// failure of the project-scoped retry also propagates.
    /// </summary>
    private T ExecuteQuery<T>()
    {
      string json = null;
      try
      {
        json = DownloadRedmineJson(Config.Url + string.Format(QUERY, Config.QueryId), Config.User, Config.Pwd, "issues");
      }
      catch (WebException) when (Config.QueryProjectId != "")
      {
        // Redmine answers 404 here for a query that belongs to a project.
      }
      // The project-scoped URL is tried only when a project id is configured and the first
      // download failed.
      if (Config.QueryProjectId != "" && json == null)
      {
        json = DownloadRedmineJson(Config.Url + string.Format(QUERY_SINGLE_PRJ, Config.QueryId, Config.QueryProjectId), Config.User, Config.Pwd, "issues");
      }
      // Null values are skipped, so a null estimate leaves 0.
      return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
    }

    /// <summary>
    /// Issue n of the response goes to worksheet row n, starting at row 1. Rows below the last
    /// issue are left as they were.
    /// </summary>
    public void UpdateSheet(Microsoft.Office.Tools.Excel.Worksheet worksheet)
    {
      var data = ExecuteQuery<RootObject>();

      // Each range is a single row starting at column A, so Cells indexes count from that row's
      // first cell.
      string row = "A{0}:XDF{1}";

      for (int i = 1; i <= data.issues.Count; i++)
      {
        try
        {
          var temp = worksheet.Range[String.Format(row, i, i)];

          // Only assigned_to is checked for null here, so an unassigned issue gets an empty cell.
          temp.Cells[RedmineFields.assigned_to].Value2 = data.issues[i - 1].assigned_to != null ? data.issues[i - 1].assigned_to.name : "";
          temp.Cells[RedmineFields.author].Value2 = data.issues[i - 1].author.name;
          temp.Cells[RedmineFields.created_on].Value2 = data.issues[i - 1].created_on;
          temp.Cells[RedmineFields.done_ratio].Value2 = data.issues[i - 1].done_ratio;
          temp.Cells[RedmineFields.due_date].Value2 = data.issues[i - 1].due_date;
          temp.Cells[RedmineFields.estimated_hours].Value2 = data.issues[i - 1].estimated_hours;
          temp.Cells[RedmineFields.id].Value2 = data.issues[i - 1].id;
          temp.Cells[RedmineFields.priority].Value2 = data.issues[i - 1].priority.name;
          temp.Cells[RedmineFields.project].Value2 = data.issues[i - 1].project.name;
          temp.Cells[RedmineFields.start_date].Value2 = data.issues[i - 1].start_date;
          temp.Cells[RedmineFields.status].Value2 = data.issues[i - 1].status.name;
          temp.Cells[RedmineFields.subject].Value2 = data.issues[i - 1].subject;
          temp.Cells[RedmineFields.tracker].Value2 = data.issues[i - 1].tracker.name;
          temp.Cells[RedmineFields.updated_on].Value2 = data.issues[i - 1].updated_on;

          // When ExcludeDescription is set, the description cell is not written and any earlier
          // value in it stays.
          if (!Config.ExcludeDescription)
          {
            temp.Cells[RedmineFields.description].Value2 = data.issues[i - 1].description;
          }
        }
        catch (Exception)
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Parses the body as untyped JSON and returns the children of the top-level property named
    /// baseToken. For {"queries":[...]} that is one token per query.
    /// </summary>
    private List<JToken> DownloadRedmineElements(string address, string user, string pass, string baseToken)
    {
      string downloadString;
      using (var client = new WebClient())
      {
        client.Credentials = new NetworkCredential(user, pass);
        downloadString = client.DownloadString(address);
      }
      dynamic obj = JsonConvert.DeserializeObject(downloadString);
      JToken token = obj[baseToken];
      return token.ToList();
    }

    /// <summary>
    /// Returns the raw response body and leaves parsing to ExecuteQuery.
    /// </summary>
    private string DownloadRedmineJson(string address, string user, string pass, string baseToken)
    {
      using (var client = new WebClient())
      {
        client.Credentials = new NetworkCredential(user, pass);
        return client.DownloadString(address);
      }
    }

    /// <summary>
    /// With an empty subtoken, returns the value at path token as text. Otherwise it descends one
    /// level further: token "assigned_to" with subtoken "name" yields the assignee's name. A
    /// missing token yields "".
    /// </summary>
    public string ExtractValueFromJtoken(JToken parent, string token, string subtoken)
    {
      string result;
      if (subtoken == "")
      {
        result = (parent.SelectToken(token) == null) ? "" : parent.SelectToken(token).ToString();
      }
      else
      {
        result = (parent.SelectToken(token) == null) ? "" : parent.SelectToken(token).SelectToken(subtoken).ToString();
      }
      return result;
    }

  }
}
