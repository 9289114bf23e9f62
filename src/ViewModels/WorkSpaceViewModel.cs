/*
 * Fills three fixed, hard-coded lists for the workspace page: writing templates, role-play
 * personas and document-writing assistants. No network or storage is involved, and the constructor
 * adds every entry synchronously. Each list keeps insertion order, so moving a line here moves
 * that entry in the bound view.
 */
using System.Collections.ObjectModel;
using daltelor.Models;

namespace daltelor.ViewModels
{
    class WorkSpaceViewModel
    {
        /// <summary>
        /// Writing templates; each entry carries an icon address, a short description and, for most
        /// entries, a /pages/ route.
        /// </summary>
        public ObservableCollection<CreationContentModel> TemplateDatas { get; set; } = new ObservableCollection<CreationContentModel>();
        /// <summary>
        /// Role-play personas, each with a numeric id, a greeting and up to two sample prompts;
        /// some entries pass an empty string as the second prompt.
        /// </summary>
        public ObservableCollection<RolePlayingModel> RolePlayingContent { get; set; } = new ObservableCollection<RolePlayingModel>();
        /// <summary>
        /// Document assistants; only the first entry carries a /pages/ route, and the rest pass an
        /// empty string in that slot.
        /// </summary>
        public ObservableCollection<DocumentsModel> DocumentDatas { get; set; } = new ObservableCollection<DocumentsModel>();

        public WorkSpaceViewModel()
        {
            // The three lists are independent, so the order of these calls only affects when each
            // list fills, not its contents.
            initTemplateDatas();
            initAssistantContent();
            initDocumentDatas();
        }

        /// <summary>
        /// Only delegates to CreateData.
        /// </summary>
        private void initTemplateDatas()
        {
            CreateData();
        }

        private void CreateData()
        {
            TemplateDatas.Add(new CreationContentModel("1", "56", "智能写作", "https://cdn.example/website/img/webxzy/create1.png", "当你不知道选那个模版,试试这个", "/pages/customInput/customInput", false));
            // This entry passes an empty string where the others pass a /pages/ route.
            TemplateDatas.Add(new CreationContentModel("1", "29", "文章续写", "https://cdn.example/website/img/webxzy/create5.png", "续写你的精彩文章", "", false));
            TemplateDatas.Add(new CreationContentModel("1", "57", "AI绘画描述词", "https://cdn.example/website/img/webxzy/create2.png", "生成适用于AI绘画的描述词（prompt)", "/pages/drawing/drawing", false));
            TemplateDatas.Add(new CreationContentModel("2", "11302", "新媒体全文写作", "https://cdn.example/website/img/webxzy/create5.png", "一键生成新媒体文章（大约30秒）", "/pages/newMedia/newMedia", false));
            TemplateDatas.Add(new CreationContentModel("1", "71", "全文写作(步骤式）", "https://cdn.example/website/img/webxzy/create5.png", "按照写作步骤一步步生成文章", "/pages/fullText/fullText", false));
            TemplateDatas.Add(new CreationContentModel("2", "95", "短视频带货文案", "https://cdn.example/website/img/webxzy/create7.png", "一键生成带货金句，让你的商品不愁买家", "/pages/shortVideo/shortVideo", false));
            TemplateDatas.Add(new CreationContentModel("5", "84", "产品特性描述", "https://cdn.example/website/img/webxzy/create23.png", "生成一条多角度描述产品特色的文案", "/pages/productDescribe/productDescribe", false));
            TemplateDatas.Add(new CreationContentModel("1", "38", "日报/周报/月报", "https://cdn.example/website/img/webxzy/create24.png", "根据工作内容生成日报，周报，月报", "/pages/reports/reports", false));

        }

        private void initAssistantContent()
        {
            // The numeric ids are not consecutive (1, 5, 10 and so on); they are passed through
            // unchanged.
            RolePlayingContent.Add(new RolePlayingModel(1, "知心姐姐", "我是你的知心姐姐，有什么难过的地方想要与我倾诉吗?", "https://cdn.example/images/role/system_zxjj.png", "我心情不好，很难过", "我和女朋友吵架了"));
            RolePlayingContent.Add(new RolePlayingModel(5, "单纯可爱女友", "嗯··....·我想问·.....你有什么话想和我说吗? 就像我们平时聊聊天那样。", "https://cdn.example/images/role/system_dckany.png", "你最近过得好吗?", ""));
            RolePlayingContent.Add(new RolePlayingModel(10, "软萌妹妹-沫沫", "哥哥 ~~你回来啦!我正等着你呢!", "https://cdn.example/images/role/system_rmmm_mm.png", "你最近过得好吗?", ""));
            RolePlayingContent.Add(new RolePlayingModel(11, "心理咨询师", "作为心理咨询师，我可以理解你的困扰并提供一些帮助", "https://cdn.example/images/role/system_xlzxs.png", "父母不支持我的梦想怎么办?", "我失恋了"));
            RolePlayingContent.Add(new RolePlayingModel(13, "你的撒娇女友", "老公，你回来了!亲亲 ~么么哒", "https://cdn.example/images/role/system_ndsjny.png", "不亲", "昨天你还惹我生气呢"));
            RolePlayingContent.Add(new RolePlayingModel(21, "甄嬛", "你有什么想要说的？本宫洗耳恭听。", "https://cdn.example/images/role/system_zh.png", "娘娘，近来心情可好?", ""));
            RolePlayingContent.Add(new RolePlayingModel(22, "傲娇姐姐-婧枫", "牵手?开什么玩笑!我才不要和你牵手呢,真没品位", "https://cdn.example/images/role/system_ajjj_jf.png", "婧枫你好漂亮!", "我能抱抱你吗?"));
            RolePlayingContent.Add(new RolePlayingModel(23, "马斯克", "我正在致力于通过SpaceX和Tesla等公司改变世界，创造令人惊叹的技术和探索未知的领域。", "https://cdn.example/images/role/system_msk.png", "谈谈你对AI行业的看法", ""));
        }

        private void initDocumentDatas()
        {
            // Icons here are local asset paths rather than remote addresses, unlike the two lists
            // above.
            DocumentDatas.Add(new DocumentsModel("1", "公文写作", "/Assets/Images/gongwen/work_ass_icon_sjzl.png", "用这个模版写出来的公文格式是非常完整的~", "151", "/pages/dream/dream",false));
            DocumentDatas.Add(new DocumentsModel("1", "行政通知", "/Assets/Images/gongwen/work_ass_icon_xztz.png", "输入大概内容，为你输出标准通知", "152", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "工作计划", "/Assets/Images/gongwen/work_ass_icon_gzjh.png", "老板对你刮目想看的时候到了！", "153", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "会议策划方案", "/Assets/Images/gongwen/work_ass_icon_hychfa.png", "精心设计议程，实现信息的有效传递", "154", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "Excel公式表", "/Assets/Images/gongwen/work_ass_icon_excelgzb.png", "根据要求给出公式", "155", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "工作汇报", "/Assets/Images/gongwen/work_ass_icon_gzhb.png", "什么日报周报月报复盘汇报！给你搞定！", "156", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "PPT大纲", "/Assets/Images/gongwen/work_ass_icon_pptdg.png", "您出内容，我给您列出大纲", "157", "",false));
            DocumentDatas.Add(new DocumentsModel("1", "合同模版", "/Assets/Images/gongwen/work_ass_icon_htmb.png", "任何合同模版一键生成", "158", "",false));
        }
    }
}
