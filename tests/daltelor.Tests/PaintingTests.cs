/*
 * Load tests for the painting and face-merge view models. Each test starts AccountTests' old-stack
 * backend with canned replies keyed by cmd. It then builds view models whose constructors start
 * loading on their own. Because the lists fill in after construction returns, the tests poll with
 * Until before asserting. They check which entries come out checked, how the sample gallery asks
 * for samples one type at a time, and that a type whose samples fail doesn't stop the types after
 * it.
 */
using daltelor.Common;
using daltelor.ViewModels.Painting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>The painting pages' lists, loaded through the old request stack.</summary>
public class PaintingTests
{
    internal static async Task Until(Func<bool> done)
    {
        // Polls up to 100 times, 50 ms apart, for about 5 seconds in all. It then asserts once
        // more, so a load that never finishes fails the test instead of hanging it.
        for (int i = 0; i < 100 && !done(); i++) await Task.Delay(50);
        Assert.True(done());
    }

    [Fact]
    public async Task StylesRatiosTextSamplesAndSampleGalleryLoad()
    {
        using var backend = AccountTests.OldStack(call => (string)call.Body["cmd"] switch
        {
            "GetSampleDict" => new { status = "0", data = new {
                styles = new[] { new { id = "0", title = "水彩", prompt = "watercolor", url = "u0", styleId = "1001" }, new { id = "1", title = "人像摄影", prompt = "photo", url = "u1", styleId = "1000" } },
                resolutions = new[] { new { id = "1", resolution = "1:1", url = "r1", pixelW = "1024", pixelH = "1024" }, new { id = "2", resolution = "16:9", url = "r2", pixelW = "1024", pixelH = "576" } },
                textSamples = new[] { new { name = "猫", desc = "一只猫", styleId = "1000", resolutionId = "2" } } } },
            "GetSampleModelPaintType" => new { status = "0", list = new[] { new { id = "7", type_name = "风景" }, new { id = "8", type_name = "人物" } } },
            "GetSampleModelPaint" => new { status = "0", data = new[] { new { id = "s" + call.Body["param"]!["type_id"], type_id = (string)call.Body["param"]!["type_id"]!, pic_url = "p.png", resolution = "16:9", prompt = "山水" } } },
            _ => new { status = "1" },
        });

        // Two classes share the name PaintingViewModel. The imported daltelor.ViewModels.Painting
        // one is text to image, and the fully qualified daltelor.ViewModels one is the gallery.
        var text = new PaintingViewModel();           // text to image
        var gallery = new daltelor.ViewModels.PaintingViewModel(); // the sample gallery
        // Waits for both view models to hold both sample types and for the text view model to hold
        // its single text sample.
        await Until(() => text.sampleTypeList.Count == 2 && gallery.sampleTypeList.Count == 2 && text.paintingTextSample.Count == 1);

        // Only the second style and the second resolution come out checked. These are also the
        // styleId "1000" and resolution id "2" that the only text sample names.
        Assert.Equal(new[] { false, true }, text.paintingStyle.Select(s => s.isChecked));
        Assert.Equal("1000", text.paintingStyle[1].styleId);
        Assert.Equal(new[] { false, true }, text.paintingResolution.Select(r => r.isChecked));
        // Pixel sizes stay strings exactly as the reply sent them.
        Assert.Equal(("1024", "576"), (text.paintingResolution[1].pixelW, text.paintingResolution[1].pixelH));
        Assert.Equal(new[] { "风景", "人物" }, gallery.sampleTypeList.Select(t => t.Title));
        Assert.Equal("s8", gallery.sampleTypeList[1].PaintSampleTypeDataList.Single().id);
    }

    [Fact]
    public async Task PortraitAndIdPhotoTemplateTreesLoad()
    {
        using var backend = AccountTests.OldStack(call => (string)call.Body["cmd"] switch
        {
            "AiIdPhoto" => new { status = "0", data = new[] {
                new { id = "1", name = "证件照", cove_url = "c1", pid = "0", order_num = "1", is_cat = "1", template_id = "", valid = "1", belong_type = "2",
                      list = new[] { new { id = "11", name = "蓝底", cove_url = "c11", pid = "1", order_num = "1", is_cat = "0", template_id = "T-11", valid = "1", belong_type = "2" },
                                     new { id = "12", name = "白底", cove_url = "c12", pid = "1", order_num = "2", is_cat = "0", template_id = "T-12", valid = "1", belong_type = "2" } } } } },
            "AiPortrait" => new { status = "0", data = new[] {
                new { id = "2", name = "写真", list = new[] { new { id = "21", name = "古风", template_id = "", list = new[] { new { id = "211", name = "古风1", template_id = "T-211" }, new { id = "212", name = "古风2", template_id = "T-212" } } } } } } },
            _ => new { status = "1" },
        });

        var vm = new FaceMergeViewModel();
        // One view model loads two separate trees: id photos (AiIdPhoto) and portraits
        // (AiPortrait).
        await Until(() => vm._aiIdPhotoList.Count == 1 && vm._aiPortraitlist.Count == 1);

        var idPhoto = vm._aiIdPhotoList.Single();
        // In the id-photo tree the category and its first template come out checked, and the
        // second template does not.
        Assert.True(idPhoto.isChecked);
        Assert.Equal(new[] { true, false }, idPhoto.list.Select(t => t.isChecked));
        Assert.Equal("T-12", idPhoto.list[1].template_id);

        // style -> template -> the template ids a portrait request sends
        var template = vm._aiPortraitlist.Single().list.Single();
        // Portraits nest three levels: a style, a checked template under it, and the templates
        // holding the ids a request sends.
        Assert.True(template.isChecked);
        Assert.Equal(new[] { "T-211", "T-212" }, template.list.Select(t => t.template_id));
    }

    [Fact]
    public async Task TypesAfterOneWhoseSamplesFailStillLoad()
    {
        using var backend = AccountTests.OldStack(call => (string)call.Body["cmd"] switch
        {
            "GetSampleModelPaintType" => new { status = "0", list = new[] { new { id = "7", type_name = "风景" }, new { id = "8", type_name = "人物" } } },
            "GetSampleModelPaint" when (string)call.Body["param"]!["type_id"]! == "7" => JValue.CreateNull(),
            "GetSampleModelPaint" => new { status = "0", data = new[] { new { id = "s8", type_id = "8", pic_url = "p.png", resolution = "16:9", prompt = "山水" } } },
            _ => new { status = "1" },
        });

        var text = new PaintingViewModel();
        var gallery = new daltelor.ViewModels.PaintingViewModel();
        // Each list ends with one type, not two. The failed type "7" is left out entirely rather
        // than kept with no samples.
        await Until(() => text.sampleTypeList.Count == 1 && gallery.sampleTypeList.Count == 1);
        // The text view model also fetches samples for each type, and its surviving type holds the
        // "s8" sample.
        Assert.Equal("s8", text.sampleTypeList.Single().PaintSampleTypeDataList.Single().id);
        Assert.Equal("人物", gallery.sampleTypeList.Single().Title);
    }
}
