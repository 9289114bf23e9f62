/*
 * Covers the writing template catalogue, DOCX export with its AIGC custom property, and the
 * transcription-result poll. CreationModel keeps the selected template type, and that selection
 * narrows both TemplateDatas and what GetCreationContentModel can find. The export and poll tests
 * change a shared setting or base URL and put it back in finally.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;
using daltelor.ViewModels;
using NPOI.XWPF.UserModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>Template writing, office documents, export and text extraction.</summary>
public class WritingTests
{
    [Fact]
    public void TemplateCatalogueFindsSavedWorksTemplatesAndFiltersByCategory()
    {
        var model = new CreationModel();
        // a saved work is opened again through its promptId
        Assert.Equal("年度总结", model.GetCreationContentModel("196").title);
        Assert.Equal("节目串词", model.GetCreationContentModel("257").title);
        Assert.Equal("公文写作", model.GetDocmentModel("151").title);
        // 151 is found as a document template but 56 is not, although 56 is found as a creation
        // template once every type is shown.
        Assert.Null(model.GetDocmentModel("56"));

        // Type "9" narrows TemplateDatas to nine templates of that type, and 56, which lies
        // outside it, can no longer be found.
        model.SelectTemplateTypeCommand.Execute("9");
        Assert.All(model.TemplateDatas, t => Assert.Equal("9", t.type));
        Assert.Equal(9, model.TemplateDatas.Count);
        Assert.Null(model.GetCreationContentModel("56"));

        // Type "0" restores the full list, in which no promptId appears twice.
        model.SelectTemplateTypeCommand.Execute("0");
        Assert.NotNull(model.GetCreationContentModel("56"));
        Assert.Equal(model.TemplateDatas.Count, model.TemplateDatas.Select(t => t.promptId).Distinct().Count());
    }

    [Fact]
    public void ExportedDocxCarriesTheTextAndTheAigcMark()
    {
        string userid = UserInfo.GetSettingString("userid");
        // The user id is written into the exported file's AIGC property, so a known value is set
        // here and the old one is restored afterwards.
        UserInfo.UpdateSettingString("userid", "10086");
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
        try
        {
            Tools.ExportWithDocX(path, "第一段\n第二段");
            // The reader marks line breaks and spaces with <br> and &nbsp, which are stripped so
            // that only the text is compared.
            Assert.Equal("第一段第二段", ReadDocxUtil.ReadFileContentDoc(path).Replace("<br>", "").Replace("&nbsp", ""));
            using var stream = File.OpenRead(path);
            var mark = new XWPFDocument(stream).GetProperties().CustomProperties.GetProperty("AIGC");
            Assert.Contains("ReserveCode1:10086", mark.Item.ToString());
        }
        finally { File.Delete(path); UserInfo.UpdateSettingString("userid", userid); }
    }

    [Fact]
    public async Task ExtractionPollGoesOutSealedAndItsReplyComesBackUnopened()
    {
        // The reply's data comes back in result unchanged, and the call's code, cmd and taskId are
        // read from the recorded request.
        using var backend = new Backend(Envelope.Sqx, _ => new JObject { ["code"] = "200", ["data"] = "sealed-result" }.ToString());
        string saved = APP.TuiwenUrl;
        APP.TuiwenUrl = backend.Url + "tuiwen/tts/api/";
        JObject result;
        try { result = await RequestApi.GetTransResult(new JObject { ["taskId"] = "T-7" }); }
        finally { APP.TuiwenUrl = saved; }
        Assert.Equal("sealed-result", (string)result["data"]);
        var call = backend.Calls.Single();
        Assert.Equal("1053", call.Query["c"]);
        Assert.Equal(("getTransResult", "T-7"), ((string)call.Body["cmd"], (string)call.Body["param"]!["taskId"]));
    }
}
