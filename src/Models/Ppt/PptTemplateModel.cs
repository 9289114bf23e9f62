/*
 * Data record for one template entry, with every field stored as a string exactly as passed in.
 * The constructor copies its twelve arguments one-to-one into same-named properties with no checks
 * or conversion.
 */
namespace daltelor.Models.Ppt
{
    public class PptTemplateModel
    {
        public string id { get; set; }
        public string fileName { get; set; }
        public string cover { get; set; }
        public string sizef { get; set; }
        public string md5 { get; set; }
        public string sizey { get; set; }
        public string applyType { get; set; }
        public string coverLink { get; set; }
        public string status { get; set; }
        public string appid { get; set; }
        public string prefixUrl { get; set; }
        public string downloadUrl { get; set; }

        /// <summary>
        /// Arguments are positional and all strings, so a swapped pair such as cover and coverLink
        /// compiles without error; callers must follow this order exactly.
        /// </summary>
        public PptTemplateModel(string id,
            string fileName,
            string cover,
            string sizef,
            string md5,
            string sizey,
            string applyType,
            string coverLink,
            string status,
            string appid,
            string prefixUrl,
            string downloadUrl)
        {
            this.id = id;
            this.fileName = fileName;
            this.cover = cover;
            this.sizef = sizef;
            this.md5 = md5;
            this.sizey = sizey;
            this.applyType = applyType;
            this.coverLink = coverLink;
            this.status = status;
            this.appid = appid;
            this.prefixUrl = prefixUrl;
            this.downloadUrl = downloadUrl;
        }
    }
}
