/*
 * Holds the same PPT template data as PptDocumentViewModel, parsed from the JSON strings in
 * PptCommonDate. That is one full template list, the list of template types, and nine per-type
 * lists. The constructor's single loader is async in name only, with no await, so parsing happens
 * synchronously. Each property is reassigned a freshly converted Collection before the constructor
 * returns. Unlike the document view model, this class has no tab index.
 */
using daltelor.Models.Ppt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels.Ppt
{
    public class PptTemplateViewModel
    {
        /// <summary>
        ///  PPT大纲数据源
        /// </summary>
        public Collection<PptTemplateModel> templateList { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板类型
        /// </summary>
        public Collection<PptTemplateTypeModel> templateTypeList { get; set; } = new Collection<PptTemplateTypeModel>();
        /// <summary>
        ///  PPT模板内容类型1
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData1List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型2
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData2List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型3
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData3List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型4
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData4List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型5
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData5List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型6
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData6List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型7
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData7List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型8
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData8List { get; set; } = new Collection<PptTemplateModel>();
        /// <summary>
        ///  PPT模板内容类型9
        /// </summary>
        public Collection<PptTemplateModel> templateTypeData9List { get; set; } = new Collection<PptTemplateModel>();

        public PptTemplateViewModel()
        {
            // Everything loads here, so the view model is complete once construction finishes,
            // barring a parse failure.
            initSampleTemplateDatas();
        }
        private async void initSampleTemplateDatas()
        {
            // 获取ppt模板列表
            string template = PptCommonDate.templateDatas;
            // A JSON value other than an array makes this cast throw. Because the loader is async
            // void, the remaining properties then keep their empty initial collections.
            JArray templateJson = (JArray)JsonConvert.DeserializeObject(template);
            // Replaces the property's instance instead of adding to it; only references taken
            // after construction see the parsed items.
            templateList = templateJson.ToObject<Collection<PptTemplateModel>>();

            // 获取ppt模板类型
            string templateType = PptCommonDate.templateTyps;
            JArray templateTypeJson = (JArray)JsonConvert.DeserializeObject(templateType);
            // The type list is the only one converted to PptTemplateTypeModel.
            templateTypeList = templateTypeJson.ToObject<Collection<PptTemplateTypeModel>>();

            // 根据ppt模板类型获取ppt模板内容
            string templateData1List = PptCommonDate.templateType1Datas;
            JArray templateData1ListJson = (JArray)JsonConvert.DeserializeObject(templateData1List);
            templateTypeData1List = templateData1ListJson.ToObject<Collection<PptTemplateModel>>();

            string templateData2List = PptCommonDate.templateType2Datas;
            JArray templateData2ListJson = (JArray)JsonConvert.DeserializeObject(templateData2List);
            templateTypeData2List = templateData2ListJson.ToObject<Collection<PptTemplateModel>>();

            // The third list takes the type-4 data, not a type-3 one.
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

            // The ninth and last list takes the type-256 data.
            string templateData9List = PptCommonDate.templateType256Datas;
            JArray templateData9ListJson = (JArray)JsonConvert.DeserializeObject(templateData9List);
            templateTypeData9List = templateData9ListJson.ToObject<Collection<PptTemplateModel>>();


        }
    }
}
