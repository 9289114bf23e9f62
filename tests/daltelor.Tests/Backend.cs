using System.Net;
using System.Net.Sockets;
using System.Text;
using daltelor.Utils;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace daltelor.Tests;

/// <summary>How a request body is sealed: NewRequest's AES keyed by the URL's c, a and t;
/// Request.request's DES keyed by c and machine-id characters; Request.requestSWyc's DES keyed
/// "sqx" + c + "w".</summary>
public enum Envelope { Aes, Des, Sqx }

/// <summary>
/// A loopback stand-in for the product's backend: reads each request with the project's own
/// envelope code and answers with what the test hands back.
/// </summary>
public sealed class Backend : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly Func<Call, string> answer;
    private readonly Envelope envelope;
    public string Url { get; }
    public List<Call> Calls { get; } = new();

    public record Call(string Path, Dictionary<string, string> Query, JObject Body);

    public Backend(Envelope envelope, Func<Call, string> answer)
    {
        this.envelope = envelope;
        this.answer = answer;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Url);
        listener.Start();
        _ = Task.Run(Loop);
    }

    private async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch { return; }
            string raw = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
            var query = Parse(ctx.Request.Url!);
            var call = new Call(ctx.Request.Url!.AbsolutePath, query, Open(raw, query));
            lock (Calls) Calls.Add(call);
            byte[] bytes = Encoding.UTF8.GetBytes(answer(call));
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }
    }

    /// <summary>The c/a/t pairs sit in the query or, for ChatUrl, in the last path segment.</summary>
    private static Dictionary<string, string> Parse(Uri url)
    {
        string q = url.Query.Length > 1 ? url.Query[1..] : url.AbsolutePath[(url.AbsolutePath.LastIndexOf('/') + 1)..];
        return q.Split('&').Where(p => p.Contains('=')).Select(p => p.Split('=', 2))
            .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
    }

    private JObject Open(string body, Dictionary<string, string> q) => JObject.Parse(envelope switch
    {
        Envelope.Aes => AES256Util.DecryptWithAES(q["c"], q["a"], q["t"], body),
        Envelope.Des => DesUtil.Decrypt(body, q["c"] + OldStackKey()),
        _ => DesUtil.Decrypt(body, "sqx" + q["c"] + "w"),
    });

    /// <summary>Characters 3, 7, 11 and 15 of the stored machine id, as Request.request takes them.</summary>
    public static string OldStackKey()
    {
        string m = UserInfo.GetSettingString("machineId");
        return "" + m[3] + m[7] + m[11] + m[15];
    }

    /// <summary>An old-stack reply: the JSON DES-encrypted with the call's key.</summary>
    public static string Des(Call call, object reply) =>
        DesUtil.Encrypt(JToken.FromObject(reply).ToString(), call.Query["c"] + OldStackKey());

    public void Dispose() => listener.Close();
}
