/*
 * Stands in for a Redmine server during tests. The constructor picks a port, starts an
 * HttpListener on it and hands Serve to a background task, which answers one request at a time
 * until Dispose closes the listener. Replies come from the caller's dictionary, keyed by path plus
 * query string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RedmineToolBar.Tests
{
    // Answers the add-in's requests on a free loopback port as Redmine's REST API does: a Basic auth
    // challenge for user "jsmith" with password "secret", then JSON by path and query, else 404.
    internal sealed class FakeRedmine : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> replies;

        public string Url { get; }

        public FakeRedmine(Dictionary<string, string> replies)
        {
            this.replies = replies;
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(() => Serve());
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                var response = context.Response;
                // A request with no Authorization header, or any value other than this exact one,
                // gets 401 and the Basic challenge.
                if (context.Request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("jsmith:secret")))
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"Redmine API\"");
                }
                else if (replies.TryGetValue(context.Request.Url.PathAndQuery, out string reply))
                {
                    var body = Encoding.UTF8.GetBytes(reply);
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }
                // Closing sends the response; a reply found in the dictionary goes out with the
                // default status 200.
                response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
