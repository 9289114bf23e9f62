/*
 * Flat record of a collected voice that holds the string fields needed to rebuild it, including
 * its own collection marker. It has no change notification.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 收藏的配音员，以 JSON 数组存在设置 collection 里。
    /// </summary>
    public class TwCollectionModel
    {
        public string url { get; set; }
        public string type { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string character { get; set; }
        public string collection { get; set; }

        public TwCollectionModel(string url, string type, string id, string name, string icon, string character, string collection)
        {
            this.url = url;
            this.type = type;
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.character = character;
            this.collection = collection;
        }
    }
}
