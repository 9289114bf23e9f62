/*
 * Runs the chat stream requests against a loopback backend and checks where each decoded answer
 * lands. Stream points APP.ChatUrl at the backend and subscribes a collecting handler. It then
 * passes that same handler to the call, so a request that takes a handler directly also fills the
 * list, and it unsubscribes and restores the URL afterwards. The tests cover the quiz stream's
 * code and body, routing of each writing job to its own event, separation between two template
 * requests, and how error lines become a final message.
 */
using daltelor.Api;
using daltelor.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>Streamed answers: the request goes out sealed, each "data:" line comes back on the
/// event of its own job.</summary>
public class StreamTests
{
    /// <summary>Runs a stream call against the loopback backend and gathers what its event, or the
    /// handler the call is handed, saw.</summary>
    internal static async Task<(List<string> got, Backend.Call call)> Stream(string[] lines,
        Action<NewRequest.MyDelegate> subscribe, Action<NewRequest.MyDelegate> unsubscribe, Func<NewRequest.MyDelegate, Task> run)
    {
        // Every request gets the same reply: the given lines joined by newlines, with a trailing
        // newline.
        using var backend = new Backend(Envelope.Aes, _ => string.Join("\n", lines) + "\n");
        string saved = APP.ChatUrl;
        APP.ChatUrl = backend.Url + "chat/api/";
        var got = new List<string>();
        NewRequest.MyDelegate handler = m => got.Add(m);
        subscribe(handler);
        try { await run(handler); }
        finally { unsubscribe(handler); APP.ChatUrl = saved; }
        // Single() fails unless the call made exactly one request.
        return (got, backend.Calls.Single());
    }

    [Fact]
    public async Task AiQuizStreamArrivesOnItsEvent()
    {
        var param = new JObject { ["content"] = "写一首诗" };
        // Four lines give three messages: the blank line yields nothing, and the last line, whose
        // data is empty, ends the answer as "|".
        var (got, call) = await Stream(
            new[] { "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"床前\"}", "", "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"明月光\"}", "data:{\"code\":\"0\",\"msg\":\"SUCCESS\",\"data\":\"\"}" },
            h => NewRequest.MyEvent14012 += h, h => NewRequest.MyEvent14012 -= h,
            _ => NewRequestApi.bdStream(param));
        Assert.Equal(new[] { "床前", "明月光", "|" }, got);
        Assert.Equal("14012", call.Query["c"]);
        Assert.Equal("bdStream", (string)call.Body["cmd"]);
        Assert.Equal("写一首诗", (string)call.Body["param"]!["content"]);
    }

    /// <summary>
    /// No-op subscribe and unsubscribe for calls that take their handler as an argument and not
    /// through an event.
    /// </summary>
    private static readonly Action<NewRequest.MyDelegate> None = _ => { };

    /// <summary>
    /// Builds one stream line: the reply serialised without indentation behind "data:".
    /// </summary>
    private static string Line(object reply) => "data:" + JObject.FromObject(reply).ToString(Newtonsoft.Json.Formatting.None);

    /// <summary>Each writing job's stream reaches only its own event.</summary>
    [Fact]
    public async Task EachChatStreamReachesOnlyItsOwnEvent()
    {
        // Both rewrite jobs share event 14019, so each run checks only its own output. The quiz
        // handler stays on 14012 through every run to catch any message that goes astray.
        var jobs = new (string name, Func<NewRequest.MyDelegate, Task> run, Action<NewRequest.MyDelegate> on, Action<NewRequest.MyDelegate> off)[]
        {
            ("role-play", _ => NewRequestApi.ChatApi2(new JObject { ["content"] = "你好" }, "1"), h => NewRequest.MyEvent140121 += h, h => NewRequest.MyEvent140121 -= h),
            ("assistant", _ => NewRequestApi.ChatApi2(new JObject { ["content"] = "你好" }, "2"), h => NewRequest.MyEvent140122 += h, h => NewRequest.MyEvent140122 -= h),
            // the five template pages hand their own handler to the request
            ("template", h => NewRequestApi.magicChatStream(new JObject { ["promptId"] = "196" }, h), None, None),
            ("rewrite", _ => NewRequestApi.pseudoBd(new JObject { ["content"] = "原文" }), h => NewRequest.MyEvent14019 += h, h => NewRequest.MyEvent14019 -= h),
            ("senior rewrite", _ => NewRequestApi.pseudoMaxBd(new JObject { ["content"] = "原文" }), h => NewRequest.MyEvent14019 += h, h => NewRequest.MyEvent14019 -= h),
        };
        var quiz = new List<string>();
        NewRequest.MyDelegate quizHandler = m => quiz.Add(m);
        NewRequest.MyEvent14012 += quizHandler;
        try
        {
            foreach (var job in jobs)
            {
                // Each job's stream carries the job's name and then an empty-data line, so the
                // expected output is the name followed by the "|" end mark.
                var (got, _) = await Stream(new[] { Line(new { code = "0", msg = "SUCCESS", data = job.name }), Line(new { code = "0", msg = "SUCCESS", data = "" }) },
                    job.on, job.off, job.run);
                Assert.Equal(new[] { job.name, "|" }, got);
            }
        }
        finally { NewRequest.MyEvent14012 -= quizHandler; }
        // The quiz event must not have heard anything from any of the five jobs.
        Assert.Empty(quiz);
    }

    /// <summary>A template page's handler hears its own request only: the next page's answer does
    /// not reach it.</summary>
    [Fact]
    public async Task TemplateHandlerHearsOnlyItsOwnRequest()
    {
        // Each Stream call makes a new backend and handler. Neither stream sends an empty-data
        // line, so each list holds only its own single answer, with no "|".
        var (first, _) = await Stream(new[] { Line(new { code = "0", msg = "SUCCESS", data = "年度总结" }) }, None, None,
            h => NewRequestApi.magicChatStream(new JObject { ["promptId"] = "196" }, h));
        var (second, _) = await Stream(new[] { Line(new { code = "0", msg = "SUCCESS", data = "节目串词" }) }, None, None,
            h => NewRequestApi.magicChatStream(new JObject { ["promptId"] = "257" }, h));
        Assert.Equal(new[] { "年度总结" }, first);
        Assert.Equal(new[] { "节目串词" }, second);
    }

    /// <summary>The stream's error lines end the answer with a message the page shows.</summary>
    [Fact]
    public async Task StreamErrorLinesEndTheAnswerWithTheReason()
    {
        // Runs a template-page request over the given raw lines and returns only what its handler
        // saw.
        async Task<List<string>> Run(params string[] lines) => (await Stream(lines, None, None,
            h => NewRequestApi.magicChatStream(new JObject(), h))).got;

        // A line with a non-zero code ends the answer at once with its msg plus "|". The SUCCESS
        // line after it is never delivered.
        Assert.Equal(new[] { "次数已用完|" }, await Run(Line(new { code = "200302", msg = "次数已用完" }), Line(new { code = "0", msg = "SUCCESS", data = "不会到达" })));
        // When msg is empty, data.outputContent supplies the message.
        Assert.Equal(new[] { "服务繁忙|" }, await Run(Line(new { code = "500", msg = "", data = new { outputContent = "服务繁忙" } })));
        // For code AW-200100 with a msg, each illegal text is followed by two spaces inside
        // brackets and then comes the msg; without a msg, the texts follow a fixed prefix.
        Assert.Equal(new[] { "[赌博  诈骗  ]内容不合规|" }, await Run(Line(new { code = "AW-200100", msg = "内容不合规", data = new { illegalTexts = new[] { "赌博", "诈骗" } } })));
        Assert.Equal(new[] { "包含敏感词赌博  |" }, await Run(Line(new { code = "AW-200100", msg = "", data = new { illegalTexts = new[] { "赌博" } } })));
        // Lines without the "data:" prefix, such as an HTML error page, yield one fixed try-later
        // message.
        Assert.Equal(new[] { "使用频繁，稍后再试|" }, await Run("<html>", "<body>502</body>"));
    }
}
