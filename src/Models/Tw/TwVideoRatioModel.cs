/*
 * Holds one aspect-ratio option as two strings, plus a checked flag that is a plain property and
 * raises no change events.
 */
namespace daltelor.Models.Tw
{
    public class TwVideoRatioModel
    {
        public string ratio { get; set; }
        public string videoRatio { get; set; }
        public bool isChecked { get; set; }

        public TwVideoRatioModel(string ratio, string videoRatio, bool isChecked = false)
        {
            this.ratio = ratio;
            this.videoRatio = videoRatio;
            this.isChecked = isChecked;
        }
    }
}
