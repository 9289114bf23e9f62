/*
 * Plain record for one ID-photo size option. Every value, including the pixel text, is stored as
 * the given string. isChecked raises no change notification.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 证件照尺寸：size 是显示用的像素文字，use1..use3 是适用的证件。
    /// </summary>
    public class FaceSizeModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        /// <summary>
        /// Display text only; nothing here parses it into width and height numbers.
        /// </summary>
        public string size { get; set; }
        public string use1 { get; set; }
        public string use2 { get; set; }
        public string use3 { get; set; }
        public bool isChecked { get; set; }

        public FaceSizeModel(string id, string name, string icon, string size, string use1, string use2, string use3, bool isChecked)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.size = size;
            this.use1 = use1;
            this.use2 = use2;
            this.use3 = use3;
            this.isChecked = isChecked;
        }
    }
}
