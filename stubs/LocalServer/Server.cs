// Stands in for the two servers JaldaNor talks to: the version address and the gw2spidy item API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace LocalServer
{
    /// <summary>
    /// Answers on 127.0.0.1: "/version.aspx" with the text of the version file, and
    /// "/api/&lt;version&gt;/json/item/&lt;id&gt;" with the item of that id in names.json
    /// (404 for an id it doesn't hold). The files are read on every request.
    /// </summary>
    public class Server : IDisposable
    {
        static readonly Regex ItemPath = new Regex(@"^/api/[^/]+/json/item/(\d+)$");

        HttpListener listener;
        Thread thread;
        string versionFile;
        string namesFile;

        public Server(int port, string versionFile, string namesFile)
        {
            this.versionFile = versionFile;
            this.namesFile = namesFile;

            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;

                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Match item = ItemPath.Match(path);
            int status = 200;
            string body;

            if (path == "/version.aspx")
            {
                body = File.ReadAllText(versionFile).Trim();
            }
            else if (item.Success)
            {
                var names = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(namesFile));
                string name;

                if (names.TryGetValue(item.Groups[1].Value, out name))
                {
                    // The result here holds only data_id and name, while gw2spidy's item result
                    // also carries fields such as rarity, image and prices.
                    body = JsonConvert.SerializeObject(new { result = new { data_id = int.Parse(item.Groups[1].Value), name = name } });
                }
                else
                {
                    status = 404;
                    body = "{\"error\":\"item not found\"}";
                }
            }
            else
            {
                status = 404;
                body = "not found";
            }

            Console.WriteLine(status + " " + context.Request.Url.PathAndQuery);

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = item.Success ? "application/json" : "text/plain";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
