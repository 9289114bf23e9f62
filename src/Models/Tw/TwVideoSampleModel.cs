/*
 * Plain record for one video sample. The constructor sets twelve string fields once, with no
 * conversion: ids, links, names, sort order, popularity and sample text.
 */
namespace daltelor.Models.Tw
{
    public class TwVideoSampleModel
    {
        public string id { get; set; } //视频ID
        public string type { get; set; } //视频分类
        public string videoUrl { get; set; } //视频地址
        public string coverUrl { get; set; } //视频封面
        public string resourceName { get; set; } //视频名称
        public string sortNo { get; set; } //视频排序
        public string hotValue { get; set; } //视频热度
        public string exampleText { get; set; } //样例文案
        public string catId { get; set; } //分类ID
        public string name { get; set; } //标题
        public string belong_type { get; set; } //资源类型
        public string sampleid { get; set; } //样例ID


        /// <summary>
        /// All twelve parameters are strings in a fixed order, and pairs such as name and
        /// resourceName or id and sampleid are easy to swap unnoticed; callers must match the
        /// declared sequence.
        /// </summary>
        public TwVideoSampleModel(string id, string type, string videoUrl, string coverUrl,
            string resourceName, string sortNo, string hotValue, string exampleText, string catId
            ,string name,string belong_type,string sampleid)
        {
            this.id = id;
            this.type = type;
            this.videoUrl = videoUrl;
            this.coverUrl = coverUrl;
            this.resourceName = resourceName;
            this.sortNo = sortNo;
            this.hotValue = hotValue;
            this.exampleText = exampleText;
            this.catId = catId;
            this.name = name;
            this.belong_type = belong_type;
            this.sampleid = sampleid;
        }
    }
}
