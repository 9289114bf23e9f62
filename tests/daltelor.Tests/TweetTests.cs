/*
 * Loads the video-tweet view models against one fake backend that answers each old-stack command
 * by its cmd name, then checks how their lists are shaped and how picks and favourites change
 * them. The lists fill after construction, so PaintingTests.Until waits for the expected counts
 * before any assertion. The tests cover sample grouping by category, music play icons, the
 * first-item checks on the marketing and style lists, and the material dialog's hand-back. They
 * also cover voice groups with a favourites group kept in the "collection" setting, and groups
 * that match no category.
 */
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using daltelor.ViewModels.Tw;
using Xunit;

namespace daltelor.Tests;

/// <summary>The video-tweet pages' lists, loaded through the old request stack, and the dialogs'
/// hand-backs.</summary>
public class TweetTests
{
    /// <summary>
    /// Wraps one voice under an "anchor" key. type holds comma-separated type codes, so a voice
    /// typed "13,12" shows up in both of those groups.
    /// </summary>
    private static object Anchor(string id, string name, string type) => new
    {
        anchor = new { id, name, vaild = "1", url = "https://a/" + id + ".mp3", desc = "", country = "cn", price = "0", gender = "1",
                       type, lg = "zh", character = "温柔", icon = "https://a/" + id + ".png", tag = "", issvip = "0", issrt = "0" }
    };

    /// <summary>
    /// Any command not listed gets status "1". There are two categories, two samples in one
    /// cat_name group, two voices, two voice types, one music group of two tracks, one marketing
    /// type with two styles and two backgrounds, two painting styles, and two materials of
    /// different types.
    /// </summary>
    private static Backend TweetBackend() => AccountTests.OldStack(call => (string)call.Body["cmd"] switch
    {
        "GetVideoResourceTypePlus" => new { status = "0", data = new[] { new { id = "1", name = "漫画", sort_no = "1" }, new { id = "2", name = "好物", sort_no = "2" } } },
        "GetVideoResourcePlus" => new { status = "0", data = new[] { new { cat_name = "漫画", list = new[] {
            new { id = "v1", type = "1", video_url = "v.mp4", cover_url = "c.png", resource_name = "r", sort_no = "1", hot_value = "9", example_text = "从前", cat_id = "1", name = "样片一", belong_type = "2", sampleid = "" },
            new { id = "v2", type = "1", video_url = "v.mp4", cover_url = "c.png", resource_name = "r", sort_no = "2", hot_value = "9", example_text = "", cat_id = "1", name = "不展示", belong_type = "5", sampleid = "" } } } } },
        "GetAnchorDetailTuiWen" => new { status = "0", anchors = new[] { Anchor("a1", "小帅", "13,12"), Anchor("a2", "四郎", "12") } },
        "GetAnchorTypeTuiWen" => new { status = "0", items = new[] { new { id = "t13", name = "推荐", type = "13", tag = "" }, new { id = "t12", name = "男声", type = "12", tag = "" } } },
        "QueryOnlineMusicList" => new { status = "0", items = new[] { new { typeid = "1", typename = "轻快", item = new[] { new { id = "m1", name = "晨光", url = "m1.mp3" }, new { id = "m2", name = "午后", url = "m2.mp3" } } } } },
        "MarketingTweetsType" => new { status = "0", data = new[] { new { id = "k1", icon = "i.png", name = "美食探店" } } },
        "MarketingTweetsStylesAndBgs" => new { status = "0", data = new {
            styles = new[] { new { id = "s1", styles = "1", style_name = "写实", platform = "p", template = "t", prompt_words = "w" }, new { id = "s2", styles = "2", style_name = "卡通", platform = "p", template = "t", prompt_words = "w" } },
            bgs = new[] { new { id = "b1", type_id = "k1", bg_url = "b1.png" }, new { id = "b2", type_id = "k1", bg_url = "b2.png" } } } },
        "GetSampleDict" => new { status = "0", data = new[] { new { id = "p1", styles = "1", styleName = "通用", platform = "", template = "", promptWords = "" }, new { id = "p2", styles = "2", styleName = "国风", platform = "", template = "", promptWords = "" } } },
        "MixCutResource" => new { status = "0", data = new { list = new[] {
            new { id = "42", name = "车轮解压", work_path = "w", template_url = "t42.mp4", type = "1", video_num = "20", cover_url = "c", video_size = "1", specs = "1", sort_no = "0", valid = "1", appid = "", version = "1", note = "" },
            new { id = "43", name = "跑酷", work_path = "w", template_url = "t43.mp4", type = "2", video_num = "20", cover_url = "c", video_size = "1", specs = "2", sort_no = "0", valid = "1", appid = "", version = "1", note = "" } } } },
        "MixCutResourceType" => new { status = "0", items = new[] { new { id = "1", name = "解压", type_id = "1", appid = "", valid = "1", version = "1", sort_no = "1" }, new { id = "2", name = "运动", type_id = "2", appid = "", valid = "1", version = "1", sort_no = "2" } } },
        _ => new { status = "1" },
    });

    [Fact]
    public async Task WorkspaceSamplesMusicMarketingAndMaterialListsLoad()
    {
        using var backend = TweetBackend();
        var workspace = new TwCommonViewModel();
        var music = new TwBackgroundMusicViewModel();
        var marketing = new TwMarketingTweetsViewModel();
        var tweets = new TwTweetsViewModel();
        // The sample counts check that the group lands in the first category only and that one of
        // its two samples is kept.
        await PaintingTests.Until(() => workspace.sampleTypeList.Count == 2 && workspace.sampleTypeList[0].VideoSampleTypeDataList.Count == 1
            && music.BackgroundMusicDatas.Count == 1 && marketing._marketingSampleList.Count == 1
            && tweets._paintingStyleList.Count == 2 && tweets._mixCutResourceList.Count == 2);

        // samples are grouped by category name; belong_type "5" is left out
        Assert.Equal("样片一", workspace.sampleTypeList[0].VideoSampleTypeDataList.Single().name);
        // The second category has no group under its name, so its list stays empty.
        Assert.Empty(workspace.sampleTypeList[1].VideoSampleTypeDataList);

        var tracks = music.BackgroundMusicDatas[0].backgroundMusicDatas;
        // Playing the second track gives it the playing icon, while the first keeps the pre-play
        // icon.
        music.Play(tracks[1], 0);
        Assert.Equal(new[] { "/Assets/Images/Tw/bgmPrePlayIcon.png", "/Assets/Images/Tw/bgmPlayingIcon.png" }, tracks.Select(t => t.isPlayingIcon));

        var type = marketing._marketingSampleList.Single();
        // In each marketing list only the first entry starts checked.
        Assert.Equal(new[] { true, false }, type.marketingTweetsMaterialList.Select(s => s.isChecked));
        Assert.Equal(new[] { true, false }, type.marketingTweetsBgList.Select(b => b.isChecked));

        Assert.Equal(new[] { true, false }, tweets._paintingStyleList.Select(s => s.isChecked));
        Assert.Equal(new[] { "42", "43" }, tweets._mixCutResourceList.Select(m => m.id));
        // The first material starts checked before any pick.
        Assert.True(tweets._mixCutResourceList[0].IsChecked);
        // the material dialog's pick reaches the view model's own subscriber, which checks only it
        Delegate_MixCutResourceModel.Send = tweets._mixCutResourceList[1];
        Assert.Equal(new[] { false, true }, tweets._mixCutResourceList.Select(m => m.isChecked));
        // Materials are also grouped by type: resource 43, of type 2, is the only entry in the
        // second type group.
        Assert.Equal("43", tweets._mixCutResourceTypeList[1].mixCutResourceList.Single().id);
    }

    [Fact]
    public async Task VoicesAreGroupedAndFavouritesAreKept()
    {
        using var backend = TweetBackend();
        UserInfo.UpdateSettingString("collection", "");
        var vm = new TwAnchorViewModel();
        // Three groups: a favourites group ahead of the two voice types from the server.
        await PaintingTests.Until(() => vm.AnchorTpyesDatas.Count == 3);
        Assert.Equal(new[] { "收藏", "推荐", "男声" }, vm.AnchorTpyesDatas.Select(t => t.name));
        // With an empty collection setting, the favourites group has a null list and not an empty
        // one.
        Assert.Null(vm.AnchorTpyesDatas[0].anchorDatas);
        Assert.Equal(new[] { "a1", "a2" }, vm.AnchorTpyesDatas[2].anchorDatas.Select(a => a.id));

        // The 推荐 group, type 13, holds only a1, because a2's type list is just "12".
        var shuai = vm.AnchorTpyesDatas[1].anchorDatas.Single();
        // Collection adds a1 to the favourites group and sets collection to "1" on every copy of
        // a1 in the other groups.
        vm.Collection(shuai);
        Assert.Equal("a1", vm.AnchorTpyesDatas[0].anchorDatas.Single().id);
        Assert.All(vm.AnchorTpyesDatas.Skip(1).SelectMany(t => t.anchorDatas).Where(a => a.id == "a1"), a => Assert.Equal("1", a.collection));

        // a new picker reads the favourite back from the setting
        var again = new TwAnchorViewModel();
        // A fresh view model rebuilds the favourites group from the stored setting, with the
        // voice's full details.
        await PaintingTests.Until(() => again.AnchorTpyesDatas.Count == 3);
        Assert.Equal("小帅", again.AnchorTpyesDatas[0].anchorDatas.Single().name);

        // Cancelling leaves an empty list this time, not null, and clears the stored setting to
        // "".
        vm.CancelCollection(shuai);
        Assert.Empty(vm.AnchorTpyesDatas[0].anchorDatas);
        Assert.Equal("", UserInfo.GetSettingString("collection"));
    }

    [Fact]
    public async Task SamplesAndVoicesAfterAGroupThatMatchesNoCategoryStillLoad()
    {
        var sample = new { id = "v1", type = "1", video_url = "v.mp4", cover_url = "c.png", resource_name = "r", sort_no = "1", hot_value = "9", example_text = "", cat_id = "1", name = "样片一", belong_type = "2", sampleid = "" };
        using var backend = AccountTests.OldStack(call => (string)call.Body["cmd"] switch
        {
            "GetVideoResourceTypePlus" => new { status = "0", data = new[] { new { id = "1", name = "漫画", sort_no = "1" } } },
            "GetVideoResourcePlus" => new { status = "0", data = new[] { new { cat_name = "已下架", list = new[] { sample } }, new { cat_name = "漫画", list = new[] { sample } } } },
            "GetAnchorDetailTuiWen" => new { status = "0", anchors = new[] { Anchor("a2", "四郎", "12") } },
            "GetAnchorTypeTuiWen" => new { status = "0", items = new[] { new { id = "t99", name = "方言", type = "99", tag = "" }, new { id = "t12", name = "男声", type = "12", tag = "" } } },
            _ => new { status = "1" },
        });
        UserInfo.UpdateSettingString("collection", "");

        var workspace = new TwCommonViewModel();
        var voices = new TwAnchorViewModel();
        // One category holding one sample shows that the unmatched group was skipped and the
        // matching one still loaded.
        await PaintingTests.Until(() => workspace.sampleTypeList.Count == 1 && workspace.sampleTypeList[0].VideoSampleTypeDataList.Count == 1 && voices.AnchorTpyesDatas.Count == 3);
        // Index 0 is favourites; type 99 has no voices, so its group is empty, while the 12 group
        // still gets a2.
        Assert.Empty(voices.AnchorTpyesDatas[1].anchorDatas);
        Assert.Equal("a2", voices.AnchorTpyesDatas[2].anchorDatas.Single().id);
    }
}
