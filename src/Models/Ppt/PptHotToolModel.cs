/*
 * Plain holder for one tool entry with an id, a title and a url; the constructor takes title
 * before url, unlike the property order.
 */
using System.Net.NetworkInformation;

namespace daltelor.Models.Ppt
{
    public class PptHotToolModel
    {
        public string id { get; set; }
        public string url { get; set; }
        public string title { get; set; }

        public PptHotToolModel(string id, string title, string url)
        {
            this.id = id;
            this.url = url;
            this.title = title;
        }
    }
}
