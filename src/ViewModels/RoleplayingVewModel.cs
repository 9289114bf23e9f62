/*
 * Builds the list of role-play characters from the chatRole dictionary entry. The load is started
 * as an async void call from the constructor, so RolePlayingContent fills after construction. The
 * response's data is a JSON string that is parsed into an array, and each entry with an avatar URL
 * becomes one RolePlayingModel carrying up to two sample questions.
 */
using daltelor.Api;
using daltelor.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace daltelor.ViewModels
{
    class RoleplayingVewModel
    {

        public ObservableCollection<RolePlayingModel> RolePlayingContent { get; set; } = new ObservableCollection<RolePlayingModel>();

        #region 角色扮演生成器
        public RoleplayingVewModel()
        {
 
            InitRolePlayingData();
        }
        private async void InitRolePlayingData()
        {
            JObject param = new JObject();
            param.Add("content", "chatRole");

            JObject result = new JObject();
            result = await RequestApi.GetDictInfo(param);
            if (result != null)
            {
                if (result["code"].ToString() == "200")
                {
                    JArray sArray = (JArray)JsonConvert.DeserializeObject(result["data"].ToString());
                    foreach (var obj in sArray)
                    {
                        string avaterUrl = obj["avaterUrl"].ToString();
                        // Entries whose avatar URL is empty are skipped entirely.
                        if (avaterUrl == "" || avaterUrl == null)
                        {

                        }
                        else
                        {
                            string questionOne = "";
                            string questionTwo = "";
                            try
                            {
                                // Reads the first question's content. A missing list, a missing
                                // element or a wrong type throws, and the catch falls back to an
                                // empty string.
                                questionOne = ((JObject)obj["questionList"][0])["content"].ToString();
                            }
                            catch
                            {
                                questionOne = "";
                            }
                            try
                            {
                                // The same applies to the second question. For example, a one-item
                                // questionList yields a filled questionOne and an empty
                                // questionTwo.
                                questionTwo = ((JObject)obj["questionList"][1])["content"].ToString();
                            }
                            catch
                            {
                                questionTwo = "";
                            }
                            // The id text is converted with Convert.ToInt32, so it must be an
                            // integer string.
                            RolePlayingContent.Add(new RolePlayingModel(Convert.ToInt32(obj["id"].ToString()), obj["name"].ToString(), obj["subName"].ToString(), obj["avaterUrl"].ToString(), questionOne, questionTwo));
                        }
                    }
                }
            }
        }
        #endregion

    }
}
