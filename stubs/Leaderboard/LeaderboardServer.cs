// A small stand-in of the leaderboard server that DataInserter posts to at game over. It listens on
// localhost, on the port its command line gives, stores each posted row (name, class, score, time)
// in a plain file, answers with the row it stored, and lists the stored rows for a GET.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class LeaderboardServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        string file = args.Length > 1 ? args[1] : "leaderboard.txt";
        Start(port, file);
        Console.WriteLine($"Leaderboard listening on http://localhost:{port}/, rows kept in {Path.GetFullPath(file)}");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts answering on http://localhost:port/ in the background; Stop the listener to end it.</summary>
    public static HttpListener Start(int port, string file)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        new Thread(() => Serve(listener, file)) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(HttpListener listener, string file)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // The listener was stopped.
            }
            string answer;
            if (context.Request.HttpMethod == "POST")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                answer = string.Join("\t", form["name"], form["className"], form["score"], form["timeScore"]) + "\n";
                File.AppendAllText(file, answer);
            }
            else
            {
                answer = File.Exists(file) ? File.ReadAllText(file) : "";
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
