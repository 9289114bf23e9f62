/*
 * Plain record for one image sample. It holds ids, source and thumbnail links, a resolution,
 * prompt keywords and an access state, all strings set once by the constructor.
 */
namespace daltelor.Models.Tw
{
    public class TwPaintSampleModel
    {
        public string id { get; set; }//素材ID
        public string typeId { get; set; }//分类ID
        public string picUrl { get; set; }//原图地址
        public string resolution { get; set; }//分辨率
        public string prompt { get; set; }//关键词
        /// <summary>
        /// Kept as text, so any permission check has to compare the string form.
        /// </summary>
        public string state { get; set; }//权限判断
        public string thumbUrl { get; set; }//缩略图地址

        public TwPaintSampleModel(string id, string typeId, string picUrl, string resolution, string prompt, string state, string thumbUrl)
        {
            this.id = id;
            this.typeId = typeId;
            this.picUrl = picUrl;
            this.resolution = resolution;
            this.prompt = prompt;
            this.state = state;
            this.thumbUrl = thumbUrl;
        }

    }
}
