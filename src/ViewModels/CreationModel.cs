/*
 * Builds the fixed catalogs behind a template-selection screen: a list of category entries, a list
 * of writing templates each tagged with a category id, and a list of document templates. All three
 * are held in ObservableCollections, so bound views see each change. The constructor fills the
 * three lists and wires a command whose handler swaps the template list to a single category. The
 * full template list is also serialized into the user setting "templateDatas", and filtering reads
 * that stored copy because TemplateDatas itself is cleared and refilled in place. Two lookup
 * methods find an entry by promptId in the current contents of the template or document list.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace daltelor.ViewModels
{
    /// <summary>
    /// Holds the three catalogs and the selection command; this class only ever changes the
    /// contents of the collections, never the collection instances themselves.
    /// </summary>
    public class CreationModel
    {
        /// <summary>
        /// Category entries with string ids "0" to "9". Ids "1" to "9" match the type values used
        /// in TemplateDatas, while "0" is carried by no template and is handled by
        /// SelectTemplateType as the whole list.
        /// </summary>
        public ObservableCollection<CreationTypeModel> TemplateTypes { get; set; } = new ObservableCollection<CreationTypeModel>();

        /// <summary>
        /// Templates currently listed. After construction it holds all 69 entries; after
        /// SelectTemplateType with a value other than "0" it holds only that category, so anything
        /// reading it, including GetCreationContentModel, sees the filtered subset.
        /// </summary>
        public ObservableCollection<CreationContentModel> TemplateDatas { get; set; } = new ObservableCollection<CreationContentModel>();

        /// <summary>
        /// Document templates, 40 entries, filled once in the constructor and never filtered by
        /// this class.
        /// </summary>
        public ObservableCollection<DocumentsModel> DocumentDatas { get; set; } = new ObservableCollection<DocumentsModel>();

        /// <summary>
        /// Command that re-filters TemplateDatas; SelectTemplateType is assigned as its handler.
        /// </summary>
        public RelayCommandBase SelectTemplateTypeCommand { get; set; }
        /// <summary>
        /// Order matters: initTemplateDatas runs CreateData, which both fills TemplateDatas and
        /// writes the "templateDatas" setting, so the stored full list exists before the command is
        /// even created.
        /// </summary>
        public CreationModel()
        {
            initTemplateTypes();

            initTemplateDatas();

            // Document templates depend neither on the setting nor on the selected category.
            initDocumentDatas();

            // Created after the lists are filled, so the handler cannot run before CreateData has
            // stored the full list.
            SelectTemplateTypeCommand = new RelayCommandBase();
            // Selection is never disabled: the can-execute check returns true for any parameter.
            SelectTemplateTypeCommand.DoCanExcute = (x) => { return true; };
            SelectTemplateTypeCommand.DoExcute = SelectTemplateType;
        }

        /// <summary>
        /// Replaces the contents of TemplateDatas with one category. o may be anything whose
        /// ToString gives the category id, for example int 5 or string "5". Because an earlier call
        /// may already have narrowed TemplateDatas, the source for filtering is the full list
        /// deserialized from the setting, not the collection.
        /// </summary>
        private void SelectTemplateType(object o)
        {
            // o.ToString() is called before anything else, so o must not be null; this line only
            // writes the parameter to trace listeners.
            Trace.WriteLine("o------------"+o.ToString());

            // Deserialization happens on every call, even for "0" where the result goes unused; it
            // reads the copy that CreateData last stored.
            ObservableCollection<CreationContentModel> data = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
            // Clearing in place keeps the same collection instance, so bound views get
            // collection-changed notifications rather than needing a new reference.
            TemplateDatas.Clear();
            // No template carries type "0", so filtering by it would leave the list empty; this
            // branch rebuilds all 69 entries instead. CreateData appends, which is why the Clear
            // above must come first: without it the list, and the setting it rewrites, would hold
            // every entry twice.
            if (o.ToString()=="0") {
                CreateData();
            }else
            {
                // Stored order is kept, so a category shows its templates in CreateData's order.
                // Example: o = 5 keeps the four type-"5" entries, with promptIds 84, 74, 86 and
                // 85.
                foreach (CreationContentModel item in data)
                {
                    // Both sides are compared as strings, so an int parameter and a string
                    // parameter select the same category.
                    if (item.type.ToString() == o.ToString())
                    {
                        // Each stored entry is rebuilt as a new model, with the last argument set
                        // to false, the same value CreateData passes for every entry.
                        TemplateDatas.Add(new CreationContentModel(item.type.ToString(), item.promptId.ToString(), item.title.ToString(), item.image.ToString(),
                            item.content.ToString(), item.url.ToString(), false));
                    }
                }
            }
        }
        /// <summary>
        /// Initial fill at construction; it delegates to CreateData, which also stores the full
        /// list in the setting.
        /// </summary>
        private void initTemplateDatas()
        {
            CreateData();
        }

       

        /// <summary>
        /// Appends the complete template catalog, 60 entries with category ids 1 to 8 followed by 9
        /// entries of category "9", then saves the collection as JSON. The arguments sit in the
        /// same positions that SelectTemplateType fills from type, promptId, title, image, content
        /// and url, followed by false. Callers must start from an empty collection, as the
        /// constructor and the "0" branch do, or every entry is duplicated.
        /// </summary>
        private void CreateData() {
            TemplateDatas.Add(new CreationContentModel("1", "56", "智能写作", "https://assets.example/website/img/webxzy/create1.png", "当你不知道选那个模版,试试这个", "/pages/customInput/customInput", false));
            // The url here is empty; GetCreationContentModel still finds this entry by promptId
            // "29", since lookups use only promptId.
            TemplateDatas.Add(new CreationContentModel("1", "29", "文章续写", "https://assets.example/website/img/webxzy/create5.png", "续写你的精彩文章", "", false));
            TemplateDatas.Add(new CreationContentModel("1", "57", "AI绘画描述词", "https://assets.example/website/img/webxzy/create2.png", "生成适用于AI绘画的描述词（prompt)", "/pages/drawing/drawing", false));
            TemplateDatas.Add(new CreationContentModel("2", "11302", "新媒体全文写作", "https://assets.example/website/img/webxzy/create5.png", "一键生成新媒体文章（大约30秒）", "/pages/newMedia/newMedia", false));
            TemplateDatas.Add(new CreationContentModel("1", "71", "全文写作(步骤式）", "https://assets.example/website/img/webxzy/create5.png", "按照写作步骤一步步生成文章", "/pages/fullText/fullText", false));
            TemplateDatas.Add(new CreationContentModel("2", "95", "短视频带货文案", "https://assets.example/website/img/webxzy/create7.png", "一键生成带货金句，让你的商品不愁买家", "/pages/shortVideo/shortVideo", false));
            TemplateDatas.Add(new CreationContentModel("5", "84", "产品特性描述", "https://assets.example/website/img/webxzy/create23.png", "生成一条多角度描述产品特色的文案", "/pages/productDescribe/productDescribe", false));
            TemplateDatas.Add(new CreationContentModel("2", "45", "文章主题及大纲", "https://assets.example/website/img/webxzy/create25.png", "为你提供文章主题的新灵感 并为其创建推文提纲", "/pages/articleOutline/articleOutline", false));
            TemplateDatas.Add(new CreationContentModel("7", "103", "网站首页SEO优化", "https://assets.example/website/img/webxzy/create4.png", "为文章标题和简述进行SEO优化", "/pages/webSEO/webSEO", false));
            TemplateDatas.Add(new CreationContentModel("5", "74", "产品简介", "https://assets.example/website/img/webxzy/create0.png", "生成让人想下单的产品介绍文案", "/pages/introduceProduct/introduceProduct", false));
            TemplateDatas.Add(new CreationContentModel("3", "63", "短视频带货标题", "https://assets.example/website/img/webxzy/create10.png", "一键生成带货标题，省时省力", "/pages/dySell/dySell", false));
            TemplateDatas.Add(new CreationContentModel("2", "79", "新媒体文章标题", "https://assets.example/website/img/webxzy/create15.png", "根据输入的关键词生成引人入胜的文章标题", "/pages/newMediaTitle/newMediaTitle", false));
            TemplateDatas.Add(new CreationContentModel("1", "38", "日报/周报/月报", "https://assets.example/website/img/webxzy/create24.png", "根据工作内容生成日报，周报，月报", "/pages/reports/reports", false));
            TemplateDatas.Add(new CreationContentModel("1", "47", "文章开头段", "https://assets.example/website/img/webxzy/create25.png", "一键生成新媒体文章的开头段", "/pages/ArticleStart/ArticleStart", false));
            TemplateDatas.Add(new CreationContentModel("4", "83", "论文大纲", "https://assets.example/website/img/webxzy/create14.png", "根据论文题目和关键词生成论文大纲", "/pages/paperOutline/paperOutline", false));
            TemplateDatas.Add(new CreationContentModel("4", "81", "论文摘要", "https://assets.example/website/img/webxzy/create13.png", "根据论文题目和关键词生成论文摘要", "/pages/paperAbstract/paperAbstract", false));
            TemplateDatas.Add(new CreationContentModel("4", "82", "论文标题", "https://assets.example/website/img/webxzy/create31.png", "根据关键词生成论文标题", "/pages/paperArtical/paperArtical", false));
            TemplateDatas.Add(new CreationContentModel("2", "46", "文章SEO优化", "https://assets.example/website/img/webxzy/create38.png", "对文章标题和简述进行SEO优化", "/pages/articleSEO/articleSEO", false));
            TemplateDatas.Add(new CreationContentModel("1", "61", "带货视频口播稿", "https://assets.example/website/img/webxzy/create29.png", "带货视频口播稿", "/pages/dyOralDraft/dyOralDraft", false));
            TemplateDatas.Add(new CreationContentModel("2", "44", "文章章节内容", "https://assets.example/website/img/webxzy/create35.png", "讲一个主题句扩写成媒体文章段落", "/pages/articleChapter/articleChapter", false));
            TemplateDatas.Add(new CreationContentModel("3", "59", "视频灵感", "https://assets.example/website/img/webxzy/create19.png", "蹭点热点拍视频？让我们来提供灵感", "/pages/dyInspiration/dyInspiration", false));
            TemplateDatas.Add(new CreationContentModel("1", "76", "营销文案-戳痛点", "https://assets.example/website/img/webxzy/create15.png", "戳中用户痛点，打造爆款产品", "/pages/marketing/marketing", false));
            TemplateDatas.Add(new CreationContentModel("3", "58", "视频吸睛开头", "https://assets.example/website/img/webxzy/create11.png", "用视频的开头黄金5秒，锁定观众的注意力", "/pages/dyAction/dyAction", false));
            TemplateDatas.Add(new CreationContentModel("3", "66", "视频标题", "https://assets.example/website/img/webxzy/create28.png", "快速帮你打造有吸引力的视频标题", "/pages/dyTitle/dyTitle", false));
            TemplateDatas.Add(new CreationContentModel("6", "107", "营销文案-引导下单", "https://assets.example/website/img/webxzy/create16.png", "对文章标题和简述进行SEO优化", "/pages/marketingGuide/marketingGuide", false));
            TemplateDatas.Add(new CreationContentModel("3", "62", "短视频脚本大纲", "https://assets.example/website/img/webxzy/create29.png", "生成vlog、口播稿等短视频的拍摄大纲", "/pages/dyScript/dyScript", false));
            TemplateDatas.Add(new CreationContentModel("3", "60", "视频介绍", "https://assets.example/website/img/webxzy/create36.png", "对文章标题和简述进行SEO优化", "/pages/dyIntroduce/dyIntroduce", false));
            TemplateDatas.Add(new CreationContentModel("6", "41", "“离婚式”广告", "https://assets.example/website/img/webxzy/create18.png", "离婚式广告,接头文案的神", "/pages/adDivorce/adDivorce", false));
            TemplateDatas.Add(new CreationContentModel("5", "86", "产品卖点罗列", "https://assets.example/website/img/webxzy/create6.png", "提炼差异化的产品卖点，让你的产品在同行中脱颖而出", "/pages/productSelling/productSelling", false));
            TemplateDatas.Add(new CreationContentModel("3", "65", "短视频分镜灵感", "https://assets.example/website/img/webxzy/create26.png", "对文章标题和简述进行SEO优化", "/pages/dyStoryboard/dyStoryboard", false));
            TemplateDatas.Add(new CreationContentModel("5", "85", "商品优质好评", "https://assets.example/website/img/webxzy/create17.png", "根据产品特点为你生成超像真人写的好评", "/pages/Productreputation/Productreputation", false));
            TemplateDatas.Add(new CreationContentModel("6", "42", "Slogan广告语", "https://assets.example/website/img/webxzy/create37.png", "为企业、产品、网站生成Slogan", "/pages/adSlogan/adSlogan", false));
            TemplateDatas.Add(new CreationContentModel("6", "40", "广告描述", "https://assets.example/website/img/webxzy/create21.png", "生成一条拥有精准洞察的广告标语", "/pages/adDescribe/adDescribe", false));
            TemplateDatas.Add(new CreationContentModel("6", "43", "广告标语", "https://assets.example/website/img/webxzy/create12.png", "为网站生成元描述，激发用户了解欲", "/pages/adSlogan2/adSlogan2", false));
            TemplateDatas.Add(new CreationContentModel("6", "69", "facebook广告标题", "https://assets.example/website/img/webxzy/create14.png", "为您的Facebook广告创造“标题”", "/pages/facebookTitle/facebookTitle", false));
            TemplateDatas.Add(new CreationContentModel("6", "68", "facebook广告描述", "https://assets.example/website/img/webxzy/create31.png", "为您的Facebook广告生成完美的主要内容", "/pages/facebookDescribe/facebookDescribe", false));
            TemplateDatas.Add(new CreationContentModel("7", "104", "网页大标题", "https://assets.example/website/img/webxzy/create40.png", "为您的网站创建高点击率的大标题", "/pages/WebTitle/WebTitle", false));
            TemplateDatas.Add(new CreationContentModel("7", "50", "公司背景", "https://assets.example/website/img/webxzy/create29.png", "创作一段能引起共鸣的公司背景介绍", "/pages/company/company", false));
            TemplateDatas.Add(new CreationContentModel("7", "52", "产品核心价值", "https://assets.example/website/img/webxzy/create35.png", "一句话阐明产品的核心价值", "/pages/companyKernel/companyKernel", false));
            TemplateDatas.Add(new CreationContentModel("7", "51", "产品核心要点", "https://assets.example/website/img/webxzy/create19.png", "耐克篮球鞋与新一代气垫", "/pages/companyCore/companyCore", false));
            TemplateDatas.Add(new CreationContentModel("8", "98", "创意故事", "https://assets.example/website/img/webxzy/create8.png", "帮你续写创意故事", "/pages/storage/storage", false));
            TemplateDatas.Add(new CreationContentModel("8", "49", "人物塑造", "https://assets.example/website/img/webxzy/create30.png", "帮你续写创意故事", "/pages/characterization/characterization", false));
            TemplateDatas.Add(new CreationContentModel("7", "102", "公司或产品起名", "https://assets.example/website/img/webxzy/create27.png", "提供源源不断的起名灵感", "/pages/webNaming/webNaming", false));
            TemplateDatas.Add(new CreationContentModel("4", "73", "雅思大作文", "https://assets.example/website/img/webxzy/create34.png", "根据题目生成雅思写作题答案", "/pages/IELTS/IELTS", false));
            TemplateDatas.Add(new CreationContentModel("4", "100", "学生会活动策划", "https://assets.example/website/img/webxzy/create5.png", "根据主题生成学生会活动策划案", "/pages/studentPlanning/studentPlanning", false));
            TemplateDatas.Add(new CreationContentModel("8", "72", "赛博朋克鬼故事", "https://assets.example/website/img/webxzy/create35.png", "夏天听个鬼故事冷静冷静", "/pages/ghostStories/ghostStories", false));
            // Shares its url with promptId 66 but has its own promptId and category, so lookups by
            // promptId still tell the two apart.
            TemplateDatas.Add(new CreationContentModel("1", "26", "标题生成", "https://assets.example/website/img/webxzy/create28.png", "快速帮你生成专业的标题", "/pages/dyTitle/dyTitle", false));
            TemplateDatas.Add(new CreationContentModel("8", "55", "疯狂星期四", "https://assets.example/website/img/webxzy/create33.png", "V-ME-50,瞧瞧实力？", "/pages/crazyThursday/crazyThursday", false));
            TemplateDatas.Add(new CreationContentModel("8", "54", "对联", "https://assets.example/website/img/webxzy/create39.png", "替你写一幅对仗工整的对联", "/pages/couplet/couplet", false));
            TemplateDatas.Add(new CreationContentModel("8", "87", "散文", "https://assets.example/website/img/webxzy/create15.png", "为你写一篇文辞优美的散文", "/pages/prose/prose", false));
            TemplateDatas.Add(new CreationContentModel("8", "77", "现代诗", "https://assets.example/website/img/webxzy/create41.png", "根据关键词写一首现代诗", "/pages/modernVerse/modernVerse", false));
            TemplateDatas.Add(new CreationContentModel("8", "80", "废话文学生成器", "https://assets.example/website/img/webxzy/create37.png", "人生有时候需要一些废话，有用的“废话”才不是护眼乱语", "/pages/nonsense/nonsense", false));
            TemplateDatas.Add(new CreationContentModel("1", "89", "餐馆探店文案", "https://assets.example/website/img/webxzy/create17.png", "进行一场开心的探店吧", "/pages/redbookRestaurant/redbookRestaurant", false));
            TemplateDatas.Add(new CreationContentModel("1", "90", "景点打卡文案", "https://assets.example/website/img/webxzy/create14.png", "输入城市或景点的名称，便可得到一篇打卡文案", "/pages/redbookScenic/redbookScenic", false));
            TemplateDatas.Add(new CreationContentModel("1", "101", "概括总结", "https://assets.example/website/img/webxzy/create17.png", "为你生成各个场景下的总结", "/pages/summarize/summarize", false));
            TemplateDatas.Add(new CreationContentModel("1", "97", "发言稿", "https://assets.example/website/img/webxzy/create6.png", "为你编撰演讲稿", "/pages/statement/statement", false));
            TemplateDatas.Add(new CreationContentModel("1", "94", "日程计划", "https://assets.example/website/img/webxzy/create11.png", "为你制定完美计划", "/pages/schedulePlanning/schedulePlanning", false));
            TemplateDatas.Add(new CreationContentModel("1", "96", "社交app个性签名", "https://assets.example/website/img/webxzy/create32.png", "'社交app个性签名", "/pages/social/social", false));
            TemplateDatas.Add(new CreationContentModel("1", "75", "大厨私房菜", "https://assets.example/website/img/webxzy/create22.png", "一键生成各菜系菜单", "/pages/kitchen/kitchen", false));
            TemplateDatas.Add(new CreationContentModel("1", "64", "梦境分析", "https://assets.example/website/img/webxzy/create25.png", "为你的梦境进行详细分解", "/pages/dream/dream", false));


            //年终合集
            TemplateDatas.Add(new CreationContentModel("9", "254", "年度致辞", "https://assets.example/wxapp/aixz/newxzy/work6.png", "快速生成年度致辞", "/pages/dream/dream", false));
            // All nine category-"9" entries, including the one above, share one url, which is also
            // the url of promptId 64; only their promptIds tell them apart.
            TemplateDatas.Add(new CreationContentModel("9", "11360", "跨年文案", "https://assets.example/wxapp/aixz/newxzy/work22.png", "专属跨年方案", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "11390", "年终评语", "https://assets.example/wxapp/aixz/newxzy/work6.png", "记录每一份思考记录，每一份感悟", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "11381", "年会策划方案", "https://assets.example/wxapp/aixz/newxzy/work22.png", "为您的团队打造有趣又有意义的年度盛会", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "196", "年度总结", "https://assets.example/wxapp/aixz/newxzy/work1.png", "快速生成年度总结", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "253", "主持稿", "https://assets.example/wxapp/aixz/newxzy/work8.png", "主持一场节目或活动的文字脚本", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "255", "期末总结", "https://assets.example/wxapp/aixz/newxzy/work11.png", "对一段时间内的工作、学习或生活进行总结", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "256", "放假通知", "https://assets.example/wxapp/aixz/newxzy/work16.png", "根据内容为生成放假通知", "/pages/dream/dream", false));
            TemplateDatas.Add(new CreationContentModel("9", "257", "节目串词", "https://assets.example/wxapp/aixz/newxzy/work19.png", "在文艺演出等场合中节目串词", "/pages/dream/dream", false));


            // Serialized after the last Add, so the stored JSON holds exactly what this call
            // built, 69 entries when started from an empty collection; SelectTemplateType filters
            // from this copy.
            UserInfo.UpdateSettingString("templateDatas", JsonConvert.SerializeObject(TemplateDatas));
        }

        /// <summary>
        /// Adds ten category entries, and each int argument equals its string id. The list follows
        /// insertion order, not id order, so "9" comes third.
        /// </summary>
        private void initTemplateTypes()
        {
            // Entry "0" is the only one given true, and its id is the value for which
            // SelectTemplateType restores the full list.
            TemplateTypes.Add(new CreationTypeModel(0, true, "0", "全部", ""));
            TemplateTypes.Add(new CreationTypeModel(1, false, "1", "热门", ""));
            TemplateTypes.Add(new CreationTypeModel(9, false, "9", "年终合集", ""));
            TemplateTypes.Add(new CreationTypeModel(2, false, "2", "媒体写作", ""));
            TemplateTypes.Add(new CreationTypeModel(3, false, "3", "短视频", ""));
            TemplateTypes.Add(new CreationTypeModel(4, false, "4", "教育(论文)", ""));
            TemplateTypes.Add(new CreationTypeModel(5, false, "5", "电商", ""));
            TemplateTypes.Add(new CreationTypeModel(6, false, "6", "营销广告", ""));
            TemplateTypes.Add(new CreationTypeModel(7, false, "7", "网站", ""));
            TemplateTypes.Add(new CreationTypeModel(8, false, "8", "文学", ""));
        }

        /// <summary>
        /// Adds 40 document templates, all with "1" as the first argument and false as the last;
        /// only the first has a non-empty url. The fifth argument runs from "151" to "190" in
        /// order.
        /// </summary>
        private void initDocumentDatas()
        {
            DocumentDatas.Add(new DocumentsModel("1", "公文写作", "/Assets/Images/gongwen/work_ass_icon_sjzl.png", "用这个模版写出来的公文格式是非常完整的~", "151", "/pages/dream/dream", false));
            DocumentDatas.Add(new DocumentsModel("1", "行政通知", "/Assets/Images/gongwen/work_ass_icon_xztz.png", "输入大概内容，为你输出标准通知", "152", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "工作计划", "/Assets/Images/gongwen/work_ass_icon_gzjh.png", "老板对你刮目想看的时候到了！", "153", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "会议策划方案", "/Assets/Images/gongwen/work_ass_icon_hychfa.png", "精心设计议程，实现信息的有效传递", "154", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "Excel公式表", "/Assets/Images/gongwen/work_ass_icon_excelgzb.png", "根据要求给出公式", "155", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "工作汇报", "/Assets/Images/gongwen/work_ass_icon_gzhb.png", "什么日报周报月报复盘汇报！给你搞定！", "156", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "PPT大纲", "/Assets/Images/gongwen/work_ass_icon_pptdg.png", "您出内容，我给您列出大纲", "157", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "合同模版", "/Assets/Images/gongwen/work_ass_icon_htmb.png", "任何合同模版一键生成", "158", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "大会心得", "/Assets/Images/gongwen/work_ass_icon_dhxd.png", "要交的心得不用愁啦", "159", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "学习总结", "/Assets/Images/gongwen/work_ass_icon_xxzj.png", "是你想要的学习总结", "160", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "演讲稿", "/Assets/Images/gongwen/work_ass_icon_yjg.png", "拯救社恐新人！", "161", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "招标书", "/Assets/Images/gongwen/work_ass_icon_zbs.png", "又称招标通告、招标启事、招标广告", "162", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "简历制作", "/Assets/Images/gongwen/work_ass_icon_jlzz.png", "找工作不用愁写简历咯！", "163", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "整改方案", "/Assets/Images/gongwen/work_ass_icon_zgfa.png", "对存在的问题提出整顿和改善的方法", "164", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "考核总结", "/Assets/Images/gongwen/work_ass_icon_khzj.png", "给你一个标准的考核总结", "165", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "整改报告", "/Assets/Images/gongwen/work_ass_icon_zgbg.png", "对问题或违规行为的纠正措施", "166", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "转正总结", "/Assets/Images/gongwen/work_ass_icon_zzzj.png", "恭喜转正！", "167", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "自查报告", "/Assets/Images/gongwen/work_ass_icon_zcbg.png", "通过内部评估，改进和提升自己", "168", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "考察报告", "/Assets/Images/gongwen/work_ass_icon_kcbg.png", "基于实地观察和数据分析，提供全面反馈", "169", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "搜集资料", "/Assets/Images/gongwen/work_ass_icon_sjzl.png", "让AI成为你的真正朋友", "170", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "倡议书", "/Assets/Images/gongwen/work_ass_icon_cys.png", "AI帮你写份倡议书", "171", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "管理制度", "/Assets/Images/gongwen/work_ass_icon_glzd.png", "激发团队活力，实现组织利益最大化", "172", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "邮件撰写", "/Assets/Images/gongwen/work_ass_icon_yjgx.png", "咱就是说，自己写邮件头疼不？", "173", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "申请报告", "/Assets/Images/gongwen/work_ass_icon_sqbg.png", "向机关、单位领导反映情况的一种好形式", "174", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "感谢信", "/Assets/Images/gongwen/work_ass_icon_gxx.png", "适合任意场景的感谢信书写", "175", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "工作感想", "/Assets/Images/gongwen/work_ass_icon_gzgx.png", "每一次的挑战都塑造更坚韧的意志", "176", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "职称总结", "/Assets/Images/gongwen/work_ass_icon_zczj.png", "评职称工作总结报告", "177", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "润色会议纪要", "/Assets/Images/gongwen/work_ass_icon_rshyjy.png", "输入会议中记录的点，帮你结构化的润色输出", "178", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "应急预案", "/Assets/Images/gongwen/work_ass_icon_yjya.png", "降低事故损失，提前准备预案", "179", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "先进事迹", "/Assets/Images/gongwen/work_ass_icon_xjsj.png", "让英雄的事迹更多人知道！", "180", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "启事文书", "/Assets/Images/gongwen/work_ass_icon_qsws.png", "以简洁、准确的语言传达重要信息", "181", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "主要事迹", "/Assets/Images/gongwen/work_ass_icon_zysj.png", "每一步都精彩，重点在这里掌握！", "182", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "入职报告", "/Assets/Images/gongwen/work_ass_icon_rzbg.png", "新环境，新挑战", "183", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "岗位事迹", "/Assets/Images/gongwen/work_ass_icon_gwsj.png", "工作中的你，卓越表现让人惊艳！", "184", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "心得体会", "/Assets/Images/gongwen/work_ass_icon_xdth.png", "支持输出心得体会的任意主题范文", "185", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "工作总结", "/Assets/Images/gongwen/work_ass_icon_gzzj.png", "我知道你们今天就需要这个！", "186", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "分析报告", "/Assets/Images/gongwen/work_ass_icon_fxbg.png", "提供深入、专业的理解和见解", "187", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "活动方案", "/Assets/Images/gongwen/work_ass_icon_hdfa.png", "向机关、单位领导反映情况的一种好形式", "188", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "检讨书", "/Assets/Images/gongwen/work_ass_icon_jts.png", "对出现的过错进行反思", "189", "", false));
            DocumentDatas.Add(new DocumentsModel("1", "述职报告", "/Assets/Images/gongwen/work_ass_icon_szbg.png", "不会写述职报告，真正的神器就在这里！", "190", "", false));
        }

        /// <summary>
        /// Linear search of TemplateDatas in its current state, returning the first entry whose
        /// promptId Equals the argument. Since filtering narrows the collection, the result depends
        /// on the last selection: after selecting category 5, asking for "56" (a category-1 entry)
        /// returns null, while after "0" or at construction it returns that entry.
        /// </summary>
        public CreationContentModel GetCreationContentModel(string promptId)
        {
            for (int i = 0; i < TemplateDatas.Count; i++)
            {
                CreationContentModel model = TemplateDatas[i];
                // A null argument matches nothing, since Equals(null) is false for a non-null
                // promptId.
                if(model.promptId.Equals(promptId))
                {
                    // Returns the instance held in the collection, so changes made to it are seen
                    // by anything bound to TemplateDatas.
                    return model;
                }
            }

            // null means no match in the current, possibly filtered, list; callers must check for
            // it.
            return null;
        }

        /// <summary>
        /// The same first-match search over DocumentDatas. Because DocumentDatas is never filtered
        /// in this class, the result does not depend on SelectTemplateType.
        /// </summary>
        public DocumentsModel GetDocmentModel(string promptId)
        {
            for (int i = 0; i < DocumentDatas.Count; i++)
            {
                DocumentsModel model = DocumentDatas[i];
                if (model.promptId.Equals(promptId))
                {
                    // The instance stored in DocumentDatas is returned, not a new model.
                    return model;
                }
            }

            // null when no document entry has the requested promptId.
            return null;
        }
    }
}
