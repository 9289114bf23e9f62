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
    private static async Task<(List<JObject> got, Backend.Call call)> Outline(string mark, Func<Task> run, params object[] messages)
    {
        using var backend = new Backend(Envelope.Aes, _ => string.Join("\n", messages.Select(m => "data:" + JObject.FromObject(m).ToString(Newtonsoft.Json.Formatting.None))) + "\n");
        string saved = APP.PPTUrl;
        APP.PPTUrl = backend.Url + "aippt/api/";
        var got = new List<JObject>();
        NewRequest.PptDelegate handler = m => got.Add(m);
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
        Assert.Empty(others);
        return (got, backend.Calls.Single());
    }

    [Fact]
    public async Task EachPagesOutlineStreamReachesItsOwnEvent()
    {
        var pages = new (string mark, string code, Func<Task> run)[]
        {
            ("ppt1", "15055", () => NewRequestApi.getStreamOutline(new JObject { ["subject"] = "汽车发展史" }, "ppt1")),
            ("ppt2", "15056", () => NewRequestApi.outlinePluginStream(new JObject { ["fileUrl"] = "file:///a.docx" }, "ppt2")),
            ("ppt3", "15070", () => NewRequestApi.getStreamOutlineByLongText(new JObject { ["text"] = "长文本" }, "ppt3")),
            ("ppt4", "15071", () => NewRequestApi.getStreamOutlineByOutline(new JObject { ["outline"] = "# 大纲" }, "ppt4")),
            ("ppt5", "15055", () => NewRequestApi.getStreamOutline(new JObject { ["subject"] = "模板主题" }, "ppt5")),
        };
        foreach (var page in pages)
        {
            var (got, call) = await Outline(page.mark, page.run,
                new { code = 200, type = "id", data = "O-1" },
                new { code = 200, type = "stream", data = "# 汽车发展史" },
                new { code = 200, type = "terminate", data = "" });
            Assert.Equal(new[] { "id", "stream", "terminate" }, got.Select(m => (string)m["type"]));
            Assert.Equal("O-1", (string)got[0]["data"]);
            Assert.Equal(page.code, call.Query["c"]);
        }
    }

    [Fact]
    public async Task RefusedOutlineComesThroughWithItsCode()
    {
        var (got, _) = await Outline("ppt1", () => NewRequestApi.getStreamOutline(new JObject { ["subject"] = "x" }, "ppt1"),
            new { code = 417, message = "敏感词", data = new { illegalTexts = new[] { "赌博" } } });
        Assert.Equal("417", (string)got.Single()["code"]);
        Assert.Equal("赌博", (string)got.Single()["data"]!["illegalTexts"]![0]);

        (got, _) = await Outline("ppt3", () => NewRequestApi.getStreamOutlineByLongText(new JObject(), "ppt3"),
            new { code = 420, message = "今日次数已用完" });
        Assert.Equal(("420", "今日次数已用完"), ((string)got.Single()["code"], (string)got.Single()["message"]));
    }

    [Fact]
    public void TemplateDownloadsStopAtFiveADayAndStartAgainNextDay()
    {
        TemplateLimitService.ResetCounter();
        for (int i = 0; i < 5; i++)
        {
            Assert.True(TemplateLimitService.CanDownload());
            TemplateLimitService.AddCount();
        }
        Assert.False(TemplateLimitService.CanDownload());
        Assert.Equal(0, TemplateLimitService.GetRemainingDownloads());

        // yesterday's count does not carry over
        UserInfo.UpdateSettingString("TemplateDownloadDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        Assert.Equal(5, TemplateLimitService.GetRemainingDownloads());
        Assert.True(TemplateLimitService.CanDownload());
        Assert.Equal("0", UserInfo.GetSettingString("TemplateDownloadCount"));
    }
}
