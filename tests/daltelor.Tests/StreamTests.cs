using daltelor.Api;
using daltelor.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>Streamed answers: the request goes out sealed, each "data:" line comes back on the
/// event of its own job.</summary>
public class StreamTests
{
    /// <summary>Runs a stream call against the loopback backend and gathers what its event saw.</summary>
    internal static async Task<(List<string> got, Backend.Call call)> Stream(string[] lines,
        Action<NewRequest.MyDelegate> subscribe, Action<NewRequest.MyDelegate> unsubscribe, Func<Task> run)
    {
        using var backend = new Backend(Envelope.Aes, _ => string.Join("\n", lines) + "\n");
        string saved = APP.ChatUrl;
        APP.ChatUrl = backend.Url + "chat/api/";
        var got = new List<string>();
        NewRequest.MyDelegate handler = m => got.Add(m);
        subscribe(handler);
        try { await run(); }
        finally { unsubscribe(handler); APP.ChatUrl = saved; }
        return (got, backend.Calls.Single());
    }

    [Fact]
    public async Task AiQuizStreamArrivesOnItsEvent()
    {
        var param = new JObject { ["content"] = "写一首诗" };
        var (got, call) = await Stream(
            new[] { "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"床前\"}", "", "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"明月光\"}", "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"\"}" },
            h => NewRequest.MyEvent14012 += h, h => NewRequest.MyEvent14012 -= h,
            () => NewRequestApi.bdStream(param));
        Assert.Equal(new[] { "床前", "明月光", "|" }, got);
        Assert.Equal("14012", call.Query["c"]);
        Assert.Equal("bdStream", (string)call.Body["cmd"]);
        Assert.Equal("写一首诗", (string)call.Body["param"]!["content"]);
    }
}
