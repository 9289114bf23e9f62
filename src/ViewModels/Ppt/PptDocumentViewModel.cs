/*
 * Builds PPT template collections from JSON strings held in PptCommonDate instead of from a
 * request. It produces one overall template list, the template types, and nine per-type template
 * lists. The single loader is marked async but has no await, so everything is parsed synchronously
 * and all eleven properties are replaced before the constructor returns. Each step deserializes
 * one string to a JArray and converts it to a Collection. The result is assigned over the empty
 * instance the property started with. PptTemplateViewModel repeats the same loading; this class
 * also carries a tab index.
 */
using daltelor.Models.Ppt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels.Ppt
{
    public class PptDocumentViewModel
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

        public PptDocumentViewModel()
        {
            initSampleTemplateDatas_();
        }
        private async void initSampleTemplateDatas_()
        {
            // 获取ppt模板列表
            string template = PptCommonDate.templateDatas;
            // The string must hold a JSON array, or this cast throws. Because the method is async
            // void, such an exception leaves this list and every later one unfilled.
            JArray templateJson = (JArray)JsonConvert.DeserializeObject(template);
            // Assigns a new collection rather than adding to the existing one. Anything holding
            // the initial empty instance would not see these items, but since this runs before the
            // constructor returns, readers get the filled instance.
            templateList = templateJson.ToObject<Collection<PptTemplateModel>>();

            // 获取ppt模板类型
            string templateType = PptCommonDate.templateTyps;
            // Types are parsed to PptTemplateTypeModel, while every other list here becomes
            // PptTemplateModel.
            JArray templateTypeJson = (JArray)JsonConvert.DeserializeObject(templateType);
            templateTypeList = templateTypeJson.ToObject<Collection<PptTemplateTypeModel>>();

            // 根据ppt模板类型获取ppt模板内容
            string templateData1List = PptCommonDate.templateType1Datas;
            JArray templateData1ListJson = (JArray)JsonConvert.DeserializeObject(templateData1List);
            templateTypeData1List = templateData1ListJson.ToObject<Collection<PptTemplateModel>>();

            string templateData2List = PptCommonDate.templateType2Datas;
            JArray templateData2ListJson = (JArray)JsonConvert.DeserializeObject(templateData2List);
            templateTypeData2List = templateData2ListJson.ToObject<Collection<PptTemplateModel>>();

            // The third list reads the type-4 data, following that doubling sequence.
            string templateData3List = PptCommonDate.templateType4Datas;
            JArray templateData3ListJson = (JArray)JsonConvert.DeserializeObject(templateData3List);
            templateTypeData3List = templateData3ListJson.ToObject<Collection<PptTemplateModel>>();

            // Fourth list, type-8 data; the lists after it continue with 16, 32, 64, 128 and 256.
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

            string templateData9List = PptCommonDate.templateType256Datas;
            JArray templateData9ListJson = (JArray)JsonConvert.DeserializeObject(templateData9List);
            templateTypeData9List = templateData9ListJson.ToObject<Collection<PptTemplateModel>>();


        }

        /// <summary>
        /// Tab selection, starting at 6. It is a long, and within this class it is set only by this
        /// initializer.
        /// </summary>
        public long SelectTabIndex { get; set; } = 6;
    }
}
