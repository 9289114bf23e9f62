/*
 * Checks that each PPT page's streamed outline reaches only the event of the page whose mark the
 * call carries, and that template downloads stop after five in one day. Outline points APP.PPTUrl
 * at a loopback backend and subscribes a collecting handler to the marked event and a second
 * handler to the other four. It then runs the call, unsubscribes both and restores the URL before
 * asserting that the other pages heard nothing. The download test drives TemplateLimitService
 * through its counter and the stored date and count settings.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;
using daltelor.ViewModels.Ppt;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>The PPT pages' outline streams and the template download limit.</summary>
public class PptTests
{
    /// <summary>
    /// Returns what the marked page's event received together with the backend's single recorded
    /// call. Each object in messages is serialised compactly behind "data:", one per line, and the
    /// lines make up the reply body.
    /// </summary>
    private static async Task<(List<JObject> got, Backend.Call call)> Outline(string mark, Func<Task> run, params object[] messages)
    {
        using var backend = new Backend(Envelope.Aes, _ => string.Join("\n", messages.Select(m => "data:" + JObject.FromObject(m).ToString(Newtonsoft.Json.Formatting.None))) + "\n");
        string saved = APP.PPTUrl;
        // APP.PPTUrl is static state that every request reads, so it is put back in the finally
        // block even when the call throws.
        APP.PPTUrl = backend.Url + "aippt/api/";
        var got = new List<JObject>();
        NewRequest.PptDelegate handler = m => got.Add(m);
        // Pairs each mark with add and remove actions so that the handler instance subscribed is
        // the same one removed afterwards.
        var events = new Dictionary<string, (Action<NewRequest.PptDelegate> on, Action<NewRequest.PptDelegate> off)>
        {
            ["ppt1"] = (h => NewRequest.PptEvent1 += h, h => NewRequest.PptEvent1 -= h),
            ["ppt2"] = (h => NewRequest.PptEvent2 += h, h => NewRequest.PptEvent2 -= h),
            ["ppt3"] = (h => NewRequest.PptEvent3 += h, h => NewRequest.PptEvent3 -= h),
            ["ppt4"] = (h => NewRequest.PptEvent4 += h, h => NewRequest.PptEvent4 -= h),
            ["ppt5"] = (h => NewRequest.PptEvent5 += h, h => NewRequest.PptEvent5 -= h),
        };
        // every page listens; only the page whose mark the call carries may hear it
        var others = new List<JObject>();
        NewRequest.PptDelegate other = m => others.Add(m);
        foreach (var (key, e) in events) e.on(key == mark ? handler : other);
        try { await run(); }
        finally { foreach (var (key, e) in events) e.off(key == mark ? handler : other); APP.PPTUrl = saved; }
        // Checked after unsubscribing: a single message on another page's event fails the test,
        // even if the marked page heard everything.
        Assert.Empty(others);
        // Single() fails unless the outline call made exactly one request.
        return (got, backend.Calls.Single());
    }

    [Fact]
    public async Task EachPagesOutlineStreamReachesItsOwnEvent()
    {
        // each page's own parameter, as the page builds it
        var pages = new (string mark, string code, string name, Func<JObject, Task> run)[]
        {
            ("ppt1", "15055", "mainIdea", p => NewRequestApi.getStreamOutline(p, "ppt1")),
            ("ppt2", "15056", "content", p => NewRequestApi.outlinePluginStream(p, "ppt2")),
            ("ppt3", "15070", "longText", p => NewRequestApi.getStreamOutlineByLongText(p, "ppt3")),
            ("ppt4", "15071", "outlineText", p => NewRequestApi.getStreamOutlineByOutline(p, "ppt4")),
            ("ppt5", "15055", "mainIdea", p => NewRequestApi.getStreamOutline(p, "ppt5")),
        };
        // ppt1 and ppt5 make the same call with the same code, 15055, and differ only by mark, so
        // the mark alone keeps their outlines apart.
        foreach (var page in pages)
        {
            var param = new JObject { [page.name] = "汽车发展史", ["needtree"] = false };
            var (got, call) = await Outline(page.mark, () => page.run(param),
                new { code = 200, type = "id", data = "O-1" },
                new { code = 200, type = "stream", data = new { level = "1", text = "汽车发展史" } },
                new { code = 200, type = "terminate", data = "" });
            // All three messages arrive in order as parsed JSON objects, and that includes the
            // terminate message.
            Assert.Equal(new[] { "id", "stream", "terminate" }, got.Select(m => (string)m["type"]));
            Assert.Equal("O-1", (string)got[0]["data"]);
            Assert.Equal(("1", "汽车发展史"), ((string)got[1]["data"]!["level"], (string)got[1]["data"]!["text"]));
            // The c query value carries the page's code, and the parameter goes out in the body
            // under "param", keeping the page's own field name.
            Assert.Equal(page.code, call.Query["c"]);
            Assert.Equal("汽车发展史", (string)call.Body["param"]![page.name]);
        }
    }

    [Fact]
    public void TemplateDownloadsStopAtFiveADayAndStartAgainNextDay()
    {
        // Starts from a cleared counter so that earlier downloads on the same day do not count.
        TemplateLimitService.ResetCounter();
        for (int i = 0; i < 5; i++)
        {
            Assert.True(TemplateLimitService.CanDownload());
            TemplateLimitService.AddCount();
        }
        // After five AddCount calls the sixth check fails and none remain.
        Assert.False(TemplateLimitService.CanDownload());
        Assert.Equal(0, TemplateLimitService.GetRemainingDownloads());

        // yesterday's count does not carry over
        UserInfo.UpdateSettingString("TemplateDownloadDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        // With the stored date set to yesterday, the count is treated as stale: the full five are
        // available again and the stored count reads "0".
        Assert.Equal(5, TemplateLimitService.GetRemainingDownloads());
        Assert.True(TemplateLimitService.CanDownload());
        Assert.Equal("0", UserInfo.GetSettingString("TemplateDownloadCount"));
    }
}
