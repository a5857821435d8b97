// A plain stand-in of the game's mission server, not the real one: on loopback, it answers a POST
// whose form carries start_mision with a JSON mission built from the posted rounds and language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

/// <summary>
/// Answers requests on a background thread. A POST whose url-encoded form has start_mision gets
/// JSON holding only initial_speech, the posted rounds set into the posted language's speech or the
/// English one. Any other request gets 400.
/// </summary>
public class MissionServer : IDisposable
{
    private static readonly Dictionary<string, string> speeches = new Dictionary<string, string>
    {
        ["en"] = "\n\nA national treasure has been stolen. The suspect will cross {0} places to the hideout.",
        ["es"] = "\n\nHan robado un tesoro nacional. El sospechoso cruzará {0} lugares hasta su guarida.",
        ["pt"] = "\n\nRoubaram um tesouro nacional. O suspeito vai cruzar {0} lugares até o esconderijo.",
        ["zh"] = "\n\n一件国宝被盗。嫌疑人会经过{0}个地方前往藏身处。",
    };

    private readonly HttpListener listener = new HttpListener();

    /// <summary>Starts serving at the url, such as http://127.0.0.1:5080/.</summary>
    public MissionServer(string url)
    {
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string body = string.Empty;
            if (context.Request.HttpMethod == "POST" && form["start_mision"] != null)
            {
                int.TryParse(form["rounds"], out int rounds);
                string speech = string.Format(speeches.GetValueOrDefault(form["language"] ?? "", speeches["en"]), rounds);
                body = JsonSerializer.Serialize(new Dictionary<string, string> { ["initial_speech"] = speech });
                context.Response.ContentType = "application/json";
            }
            else
                context.Response.StatusCode = 400;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
