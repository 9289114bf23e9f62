/*
 * Loads a user's balance history as two display lists, additions and expenditures, from the same
 * record endpoint, distinguished only by the flag parameter. The constructor starts both loads as
 * async void calls and returns at once. Each method clears its list, awaits the request, then
 * appends one GetRecordsModel per returned record, so the lists fill in after construction.
 */
using daltelor.Api;
using daltelor.Models;
using daltelor.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels
{
    public class GetRecordsViewModel
    {
        /// <summary>
        /// Entries hold the signed quantity text, the record's desc and its timeformat, in the
        /// order the response lists them.
        /// </summary>
        public ObservableCollection<GetRecordsModel> _addRecordList { get; set; } = new ObservableCollection<GetRecordsModel>();
        public ObservableCollection<GetRecordsModel> _consumeRecordList { get; set; } = new ObservableCollection<GetRecordsModel>();

        public GetRecordsViewModel()
        {
            InitAddRecordList();
            InitConsumeRecordList();
        }

        private async void InitAddRecordList()
        {
            JObject param = new JObject();
            param.Add("pageNum", 1);
            // Requests page 1 with a page size of 1000. At most the first 1000 records are asked
            // for, and no further page is loaded.
            param.Add("pageSize", 1000);
            param.Add("flag", "add");
            param.Add("userid", UserInfo.GetSettingString("userid"));
            // Because the list is cleared before the await, it stays empty while the request is
            // pending.
            _addRecordList.Clear();
            JObject addRecords = await NewRequestApi.UserRightRecord(param);
            if (addRecords != null)
            {
                JArray records = (JArray)addRecords["records"];
                for (int i = 0; i < records.Count; i++)
                {
                    JObject record = (JObject)records[i];
                    int quantity = Tools.GetInt(record["quantity"].ToString());
                    string strNum = "";
                    // Positive quantities get an explicit plus sign, e.g. 5 becomes "+5". Zero or
                    // negative values keep the raw text, so 0 stays "0".
                    if (quantity > 0)
                    {
                        strNum = "+" + quantity.ToString();
                    }
                    else
                    {
                        strNum = record["quantity"].ToString();
                    }
                    _addRecordList.Add(new GetRecordsModel(strNum, record["desc"].ToString(), record["timeformat"].ToString()));
                }
            }
        }

        private async void InitConsumeRecordList()
        {
            JObject param = new JObject();
            param.Add("pageNum", 1);
            param.Add("pageSize", 1000);
            param.Add("flag", "expend");
            param.Add("userid", UserInfo.GetSettingString("userid"));
            _consumeRecordList.Clear();
            JObject consumeRecords = await NewRequestApi.UserRightRecord(param);
            if (consumeRecords != null)
            {
                JArray records = (JArray)consumeRecords["records"];
                for (int i = 0; i < records.Count; i++)
                {
                    JObject record = (JObject)records[i];
                    int quantity = Tools.GetInt(record["quantity"].ToString());
                    string strNum = "";
                    // Here positive quantities are shown as spent, so 5 becomes "-5". Any other
                    // value keeps the server's text unchanged.
                    if (quantity > 0)
                    {
                        strNum = "-" + quantity.ToString();
                    }
                    else
                    {
                        strNum = record["quantity"].ToString();
                    }
                    _consumeRecordList.Add(new GetRecordsModel(strNum, record["desc"].ToString(), record["timeformat"].ToString()));
                }
            }
        }
    }
}
