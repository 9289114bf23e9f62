/*
 * Builds the fixed data for the PPT screens: a list of sample topic strings, four hot-tool
 * entries, and template and template-type collections parsed from JSON strings held in
 * PptCommonDate. The constructor runs the three initialisers in turn. The two async methods
 * contain no await, so they complete synchronously and every collection is filled before the
 * constructor returns. hotToolList, hotTemplateList and sampleList are filled in place. The plain
 * Collection properties are replaced by newly deserialised instances.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using daltelor.Models.Ppt;
using Newtonsoft.Json;
using daltelor.Common;

namespace daltelor.ViewModels.Ppt
{
    public class CommonViewModel : ViewModelBase
    {
        public ObservableCollection<string> sampleList { get; set; } = new();

        public ObservableCollection<PptHotToolModel> hotToolList { get; set; } = new();
        /// <summary>
        /// Holds the first 12 entries of templateList, added in their parsed order.
        /// </summary>
        public ObservableCollection<PptTemplateModel> hotTemplateList { get; set; } = new();

        /// <summary>
        /// All templates parsed from PptCommonDate.templateDatas; the property is reassigned on
        /// load rather than filled in place.
        /// </summary>
        public Collection<PptTemplateModel> templateList { get; set; } = new();

        public Collection<PptTemplateTypeModel> templateTypeList { get; set; } = new();

        /// <summary>
        /// Lists 1 to 9 each hold one template category. List N is parsed from the templateType
        /// string whose number is 2 to the power N-1, so list 1 reads templateType1Datas and list 9
        /// reads templateType256Datas.
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData1List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData2List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData3List { get; set; } = new();

        public Collection<PptTemplateModel> templateTypeData4List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData5List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData6List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData7List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData8List { get; set; } = new();
        public Collection<PptTemplateModel> templateTypeData9List { get; set; } = new();


        public CommonViewModel()
        {
            // None of the three initialisers reads another's output, so this order only decides
            // which collections are filled first.
            initSampleTemplateDatas();
            initSampleTemplateDatas_();
            initHotToolDatas();
        }


        private void initHotToolDatas()
        {
            // All four tools share id "1" and differ only in title and image asset path.
            hotToolList.Add(new PptHotToolModel("1", "AI大纲", "/Assets/Images/Tools/tool_1.png"));
            hotToolList.Add(new PptHotToolModel("1", "AI写作", "/Assets/Images/Tools/tool_2.png"));
            hotToolList.Add(new PptHotToolModel("1", "AI润色", "/Assets/Images/Tools/tool_3.png"));
            hotToolList.Add(new PptHotToolModel("1", "PDF转PPT", "/Assets/Images/Tools/tool_9.png"));
        }


        /// <summary>
        /// 初始化示例模板数据
        /// </summary>
        private async void initSampleTemplateDatas()
        {
            // Ten fixed topic strings, added in display order.
            sampleList.Add("计算机专业毕业答辩");
            sampleList.Add("设计师职业生涯规划");
            sampleList.Add("自媒体时代的个人职业发展");
            sampleList.Add("职业规划大赛");
            sampleList.Add("汽车发展史");
            sampleList.Add("大学生创新创业计划书");
            sampleList.Add("火锅店商业推广策划计划书");
            sampleList.Add("建筑专业毕业答辩");
            sampleList.Add("学生会述职报告");
            sampleList.Add("快消品新媒体营销方案");
        }


        private async void initSampleTemplateDatas_()
        {
            // Deserialising without a target type yields a JArray for a JSON array, so the cast
            // requires templateDatas to hold an array. ToObject then maps each element onto a
            // PptTemplateModel.
            string template = PptCommonDate.templateDatas;
            JArray templateJson = (JArray)JsonConvert.DeserializeObject(template);
            templateList = templateJson.ToObject<Collection<PptTemplateModel>>();

            // Requires templateList to hold at least 12 entries. With only 11, templateList[11]
            // throws ArgumentOutOfRangeException inside the constructor.
            for (int i = 0; i < 12; i++)
            {
                hotTemplateList.Add(templateList[i]);
            }
           

            // Category descriptors are parsed the same way and kept apart from the nine
            // per-category template lists below.
            string templateType = PptCommonDate.templateTyps;
            JArray templateTypeJson = (JArray)JsonConvert.DeserializeObject(templateType);
            templateTypeList = templateTypeJson.ToObject<Collection<PptTemplateTypeModel>>();


            string templateData1List = PptCommonDate.templateType1Datas;
            JArray templateData1ListJson = (JArray)JsonConvert.DeserializeObject(templateData1List);
            templateTypeData1List = templateData1ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData2List = PptCommonDate.templateType2Datas;
            JArray templateData2ListJson = (JArray)JsonConvert.DeserializeObject(templateData2List);
            templateTypeData2List = templateData2ListJson.ToObject<Collection<PptTemplateModel>>();

            // From here the source number doubles at each step: list 3 reads templateType4Datas,
            // list 4 reads templateType8Datas, and so on.
            string templateData3List = PptCommonDate.templateType4Datas;
            JArray templateData3ListJson = (JArray)JsonConvert.DeserializeObject(templateData3List);
            templateTypeData3List = templateData3ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData4List = PptCommonDate.templateType8Datas;
            JArray templateData4ListJson = (JArray)JsonConvert.DeserializeObject(templateData4List);
            templateTypeData4List = templateData4ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData5List = PptCommonDate.templateType16Datas;
            JArray templateData5ListJson = (JArray)JsonConvert.DeserializeObject(templateData5List);
            templateTypeData5List = templateData5ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData6List = PptCommonDate.templateType32Datas;
            JArray templateData6ListJson = (JArray)JsonConvert.DeserializeObject(templateData6List);
            templateTypeData6List = templateData6ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData7List = PptCommonDate.templateType64Datas;
            JArray templateData7ListJson = (JArray)JsonConvert.DeserializeObject(templateData7List);
            templateTypeData7List = templateData7ListJson.ToObject<Collection<PptTemplateModel>>();


            string templateData8List = PptCommonDate.templateType128Datas;
            JArray templateData8ListJson = (JArray)JsonConvert.DeserializeObject(templateData8List);
            templateTypeData8List = templateData8ListJson.ToObject<Collection<PptTemplateModel>>();

            // The last category list follows the same parse-and-assign pattern as the other eight.
            string templateData9List = PptCommonDate.templateType256Datas;
            JArray templateData9ListJson = (JArray)JsonConvert.DeserializeObject(templateData9List);
            templateTypeData9List = templateData9ListJson.ToObject<Collection<PptTemplateModel>>();
        }


    }
}
