/*
 * Builds the fixed option lists that a customization page binds to: tone, language, writing
 * content, plan period, note category, cuisine, poem type, formula and notification audience. The
 * constructor fills each ObservableCollection from hard-coded labels and then wires
 * SelectTemplateTypeCommand. Nothing is fetched, so every list is complete when the constructor
 * returns. Each init method only appends, so calling one a second time would duplicate its
 * entries.
 */
using daltelor.Common;
using daltelor.Models;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels
{
    public class CustomizeAiPageViewModel
    {

        #region 命令
        /// <summary>
        /// Bound command whose can-execute check always returns true and whose execute delegate is
        /// SelectTemplateType.
        /// </summary>
        public RelayCommandBase SelectTemplateTypeCommand { get; set; }
        #endregion
        /// <summary>
        /// The property initializers below run before this body, so each collection already exists
        /// when its init method appends to it. Each init method touches only its own collection, so
        /// the order of these calls does not change any list.
        /// </summary>
        public CustomizeAiPageViewModel()
        {
            initToneTypes();
            initLanguageTypes();
            initWriterContentTypes();
            initJihuaTypes();
            initRedBooksTypes();
            initCuisines();
            initPoesy();
            initGongshi();
            initNotifyTarget();
            //命令
            SelectTemplateTypeCommand = new RelayCommandBase();
            // Because this returns true unconditionally, the command never reports itself as
            // unavailable.
            SelectTemplateTypeCommand.DoCanExcute = (o) => true;
            SelectTemplateTypeCommand.DoExcute = SelectTemplateType;
        }
        /// <summary>
        /// Each list holds RadioButtonModel entries built from an id string, a display label and a
        /// flag. In most lists only the first entry passes true for the flag.
        /// </summary>
        public ObservableCollection<RadioButtonModel> ToneTypes { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> LanguageTypes { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> WriterContentTypes { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> JihuaTypes { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> RedBooksTypes { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> Cuisines { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> Poesy { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> NotifyTarget { get; set; } = new ObservableCollection<RadioButtonModel>();
        public ObservableCollection<RadioButtonModel> Gongshi { get; set; } = new ObservableCollection<RadioButtonModel>();


        #region 语气类型 0
        private void initToneTypes()
        {
            // Five tone options. Only the first is given true and the rest false, and all share
            // the id "0", so the label is what tells them apart.
            ToneTypes.Add(new RadioButtonModel("0", "有说服力", true));
            ToneTypes.Add(new RadioButtonModel("0", "正式得体", false));
            ToneTypes.Add(new RadioButtonModel("0", "专业", false));
            ToneTypes.Add(new RadioButtonModel("0", "幽默", false));
            ToneTypes.Add(new RadioButtonModel("0", "热情", false));
        }
        #endregion

        #region 语言 1
        private void initLanguageTypes()
        {
            // Two entries, and only the first is passed true.
            LanguageTypes.Add(new RadioButtonModel("0", "中文", true));
            LanguageTypes.Add(new RadioButtonModel("0", "英文", false));
        }
        #endregion

        #region 写作内容 3
        private void initWriterContentTypes()
        {
            // Six content targets, all with id "0". The first is passed true.
            WriterContentTypes.Add(new RadioButtonModel("0", "公众号文章的灵感", true));
            WriterContentTypes.Add(new RadioButtonModel("0", "公众号文章的标题", false));
            WriterContentTypes.Add(new RadioButtonModel("0", "公众号文章的大纲", false));
            WriterContentTypes.Add(new RadioButtonModel("0", "公众号文章的开头段", false));
            WriterContentTypes.Add(new RadioButtonModel("0", "公众号文章的全文", false));
            WriterContentTypes.Add(new RadioButtonModel("0", "微信朋友圈文案", false));
        }
        #endregion

        #region 计划 3
        private void initJihuaTypes()
        {
            // Unlike the other lists, these three entries carry distinct ids "0", "1" and "2", so
            // code that reads the id can tell the periods apart without comparing labels.
            JihuaTypes.Add(new RadioButtonModel("0", "日报", true));
            JihuaTypes.Add(new RadioButtonModel("1", "周报", false));
            JihuaTypes.Add(new RadioButtonModel("2", "月报", false));
        }
        #endregion

        #region 小红书 8
        private void initRedBooksTypes()
        {
            // Eight categories, and each of them is passed true rather than only the first.
            RedBooksTypes.Add(new RadioButtonModel("0", "通用", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "护肤个护", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "鞋服包饰", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "美妆彩妆", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "宠物用品", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "家居家装", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "母婴育儿", true));
            RedBooksTypes.Add(new RadioButtonModel("0", "数码产品", true));
        }
        #endregion

        #region 菜品 13
        private void initCuisines()
        {
            // Thirteen cuisines, all with id "0". Only the first is passed true.
            Cuisines.Add(new RadioButtonModel("0", "鲁菜", true));
            Cuisines.Add(new RadioButtonModel("0", "川菜", false));
            Cuisines.Add(new RadioButtonModel("0", "粤菜", false));
            Cuisines.Add(new RadioButtonModel("0", "苏菜", false));
            Cuisines.Add(new RadioButtonModel("0", "闽菜", false));
            Cuisines.Add(new RadioButtonModel("0", "浙菜", false));
            Cuisines.Add(new RadioButtonModel("0", "湘菜", false));
            Cuisines.Add(new RadioButtonModel("0", "徽菜", false));
            Cuisines.Add(new RadioButtonModel("0", "东北菜", false));
            Cuisines.Add(new RadioButtonModel("0", "日料", false));
            Cuisines.Add(new RadioButtonModel("0", "东南亚菜", false));
            Cuisines.Add(new RadioButtonModel("0", "法式菜", false));
            Cuisines.Add(new RadioButtonModel("0", "印度菜", false));
        }
        #endregion

        #region 诗歌 7
        private void initPoesy()
        {
            // Seven poem types. The first is passed true.
            Poesy.Add(new RadioButtonModel("0", "讽刺诗", true));
            Poesy.Add(new RadioButtonModel("0", "怀古诗", false));
            Poesy.Add(new RadioButtonModel("0", "咏物诗", false));
            Poesy.Add(new RadioButtonModel("0", "哲理诗", false));
            Poesy.Add(new RadioButtonModel("0", "山水田园诗", false));
            Poesy.Add(new RadioButtonModel("0", "写景诗", false));
            Poesy.Add(new RadioButtonModel("0", "白话诗", false));
        }
        #endregion

        #region 公式 3
        private void initGongshi()
        {
            // Three formulas. The first is passed true.
            Gongshi.Add(new RadioButtonModel("0", "平均值", true));
            Gongshi.Add(new RadioButtonModel("0", "中位数", false));
            Gongshi.Add(new RadioButtonModel("0", "求和", false));
        }
        #endregion


        #region 通知目标 3
        private void initNotifyTarget()
        {
            // Three audiences. The first is passed true.
            NotifyTarget.Add(new RadioButtonModel("0", "公司员工", true));
            NotifyTarget.Add(new RadioButtonModel("0", "学生", false));
            NotifyTarget.Add(new RadioButtonModel("0", "客户", false));
        }
        #endregion
        private void SelectTemplateType(object o)
        {

        }
    }
}
