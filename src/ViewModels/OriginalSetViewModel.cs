/*
 * Prepares the choices for a rewrite screen: preset source texts, reader and style tags, article
 * types with their template names, and three operation types. The constructor starts initTemplate,
 * which awaits a dictionary request and, on a "200" code, fills StyleContent, ReaderContent,
 * ArticleType and ArticleName. Meanwhile the preset list and the type list are filled
 * synchronously. The two commands rebuild ArticleName for a chosen article type or pick a single
 * name, and both can write the chosen template name into the shared APP.ArticleString.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;

namespace daltelor.ViewModels
{
    class OriginalSetViewModel
    {
        #region 命令
        public RelayCommandBase SelectSetTypeCommand { get; set; }
        public RelayCommandBase SelectSetNameCommand { get; set; }
        #endregion
        public ObservableCollection<CreationTypeModel> ReaderContent { get; set; } = new ObservableCollection<CreationTypeModel>();
        public ObservableCollection<CreationTypeModel> StyleContent { get; set; } = new ObservableCollection<CreationTypeModel>();
        public ObservableCollection<OriginalModel> ArticleType { get; set; } = new ObservableCollection<OriginalModel>();
        public ObservableCollection<CreationTypeModel> ArticleName { get; set; } = new ObservableCollection<CreationTypeModel>();
        public ObservableCollection<TypeModel> TypeList { get; set; } = new ObservableCollection<TypeModel>();
        public ObservableCollection<OriModel> SelectContent { get; set; } = new ObservableCollection<OriModel>();
        /// <summary>
        /// Holds the raw articleType entries kept after the template request, so inserTypeName can
        /// read each type's id, name, content and list.
        /// </summary>
        JArray articleTypeArray = new JArray();
        public OriginalSetViewModel()
        {
            // initTemplate is async void and fills articleTypeArray only after its request returns, so other
            // steps in the constructor must not read articleTypeArray.
            initTemplate();
            initSelect();
            InitTypeList();
            //注册命令
            SelectSetTypeCommand = new RelayCommandBase();
            SelectSetTypeCommand.DoCanExcute = (o) => true;
            SelectSetTypeCommand.DoExcute = SelectTemplateType;
            SelectSetNameCommand = new RelayCommandBase();
            SelectSetNameCommand.DoCanExcute = (o) => true;
            SelectSetNameCommand.DoExcute = SelectTemplateName;
        }
        /// <summary>
        /// 初始化原文预设数据
        /// </summary>
        private void initSelect()
        {
            // Adds one OriModel per preset in APP.OriSetArray, each with 0 as its first argument
            // and the item's string form.
            foreach (var a in APP.OriSetArray)
            {
                SelectContent.Add(new OriModel(0, a.ToString()));
            }
        }
        /// <summary>
        /// 初始化临摹模板 
        /// </summary>
        private async void initTemplate()
        {

            JObject param = new JObject();
            param.Add("content", "wirteSetting");

            JObject result = await RequestApi.GetDictInfo(param);
            if (result != null)
            {

                if (result["code"].ToString() == "200")
                {
                    // The data field holds JSON as a string, so it is parsed a second time to
                    // reach the style, reader and articleType arrays.
                    JObject data = (JObject)JsonConvert.DeserializeObject(result["data"].ToString());

                    JArray styleArray = (JArray)data["style"];
                    JArray readerArray = (JArray)data["reader"];
                    // This is stored before insertData runs because inserTypeName reads the field
                    // rather than taking it as a parameter.
                    articleTypeArray = (JArray)data["articleType"];

                    insertData(styleArray, readerArray);
                }
            }
        }
        /// <summary>
        /// Expects the command parameter to be a boxed int index into ArticleType. A parameter of
        /// any other type makes the cast throw InvalidCastException.
        /// </summary>
        private void SelectTemplateType(object o)
        {
            //将模板名称置空
            ArticleName.Clear();
            OriginalModel model = ArticleType[(int)o];
            // Rebuilds only when the model's stored index equals the parameter. That holds while
            // ArticleType keeps the order inserTypeName gave it, with index i at position i.
            if (model.index.ToString() == o.ToString())
            {
                // Round-tripping through JSON turns model.list into a JArray that can be counted
                // and indexed.
                var jsonString = JsonConvert.SerializeObject(model.list);
                var arr = JsonConvert.DeserializeObject<JArray>(jsonString);
                for (int i = 0; i < arr.Count; i++)
                {
                    bool ischecked = false;

                    // The first name becomes the checked one and the current APP.ArticleString.
                    // For example, choosing type 2 makes the first entry of its list the active
                    // template.
                    if (i == 0)
                    {
                        APP.ArticleString = arr[i].ToString();

                        ischecked = true;
                    }
                    ArticleName.Add(new CreationTypeModel(i, ischecked, o.ToString(), arr[i].ToString(), ""));
                }
            }
        }
        private void SelectTemplateName(object o)
        {
            // Like SelectTemplateType, this needs a boxed int within the range of ArticleName.
            int index = (int)o;
            CreationTypeModel model = ArticleName[index];
            APP.ArticleString = model.title;
        }
        private void insertData(JArray styleArray, JArray readerArray)
        {
            foreach (var obj in styleArray)
            {
                string style = (string)obj;
                // Every style tag and every reader tag is added with true and id "0".
                StyleContent.Add(new CreationTypeModel(0, true, "0", style, ""));
            }
            foreach (var obj in readerArray)
            {
                string reader = (string)obj;
                ReaderContent.Add(new CreationTypeModel(0, true, "0", reader, ""));
            }

            inserTypeName();
        }

        private void inserTypeName()
        {

            for (int i = 0; i < articleTypeArray.Count; i++)
            {
                bool ischecked;
                JObject articleType = (JObject)articleTypeArray[i];
                // Only the first article type starts checked, and only its names populate
                // ArticleName, with the first name checked and copied to APP.ArticleString. Names
                // for the other types are loaded later by SelectTemplateType.
                if (i == 0)
                {
                    ischecked = true;
                    JArray alist = (JArray)articleType["list"];
                    for (int j = 0; j < alist.Count; j++)
                    {
                        bool jischecked = true;
                        if (j == 0)
                        {
                            APP.ArticleString = alist[j].ToString();
                        }
                        else
                        {
                            jischecked = false;
                        }
                        ArticleName.Add(new CreationTypeModel(j, jischecked, articleType["id"].ToString(), alist[j].ToString(), ""));
                    }
                }
                else
                {
                    ischecked = false;
                }
                ArticleType.Add(new OriginalModel(i, articleType["name"].ToString(), articleType["id"].ToString(), articleType["content"].ToString(), articleType["list"].ToArray(), ischecked));

            }

        }
        private void InitTypeList()
        {
            string[] nameList = { "润色", "改写", "创意" };
            string[] imglist = { "../../Assets/Images/original/runse.png", "../../Assets/Images/original/gaixie.png", "../../Assets/Images/original/chuangyi.png" };

            for (int i = 0; i < 3; i++)
            {
                bool ischecked = false;
                // The entry whose index string equals APP.ChangeType is checked. With ChangeType
                // "1" the second entry is checked, and a value outside "0" to "2" leaves none
                // checked.
                if (APP.ChangeType == i.ToString())
                {
                    ischecked = true;
                }
                TypeList.Add(new TypeModel(i, nameList[i], ischecked, imglist[i]));
            }
        }
    }
}
