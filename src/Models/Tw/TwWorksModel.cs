/*
 * Plain record for one finished work: a cover link, a result, the creation time, an edit flag, a
 * task name, an id and a status, all strings.
 */
namespace daltelor.Models.Tw
{
    public class TwWorksModel
    {
        public string coverUrl {get;set;}
        public string result { get; set; }
        public string createTime { get; set; }
        public string canEdit { get; set; }
        public string taskName { get; set; }
        public string id { get; set; }
        public string status { get; set; }

        /// <summary>
        /// coverUrl comes first and id sixth, unlike the id-first order of the other records, so
        /// callers must follow this order.
        /// </summary>
        public TwWorksModel(string coverUrl, string result, string createTime, string canEdit, string taskName, string id, string status)
        {
            this.coverUrl = coverUrl;
            this.result = result;
            this.createTime = createTime;
            this.canEdit = canEdit;
            this.taskName = taskName;
            this.id = id;
            this.status = status;
        }
    }
}
