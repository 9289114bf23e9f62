/*
 * Holds one video resource's fields as strings, including cover and video URLs, name, id, offset,
 * circle coordinate, colour, size, radius, type and status, plus a checked flag for selection in a
 * list.
 */
using daltelor.Api;
using daltelor.Common;

namespace daltelor.Views.Tw
{
    public class TwVideoResourceModel
    {
        public string coverUrl { get; set; }
        public string offset { get; set; }
        public string circleCoordinate { get; set; }
        public string rgb { get; set; }
        public string size { get; set; }
        public string videoUrl { get; set; }
        public string videoName { get; set; }
        public string id { get; set; }
        public string radius { get; set; }
        public string type { get; set; }
        public string status { get; set; }

        public bool isChecked { get; set; }

        /// <summary>
        /// Copies every argument into its property unchanged; the checked flag defaults to false.
        /// </summary>
        public TwVideoResourceModel(string coverUrl, string offset, string circleCoordinate, string rgb, string size, string videoUrl, string videoName, string id, string radius, string type, string status, bool isChecked = false)
        {
            this.coverUrl = coverUrl;
            this.offset = offset;
            this.circleCoordinate = circleCoordinate;
            this.rgb = rgb;
            this.size = size;
            this.videoUrl = videoUrl;
            this.videoName = videoName;
            this.id = id;
            this.radius = radius;
            this.type = type;
            this.status = status;
            this.isChecked = isChecked;
        }
    }
}
