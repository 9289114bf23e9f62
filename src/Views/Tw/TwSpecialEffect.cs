/*
 * Holds one selectable effect as a description, a code, a video string and a checked flag, with
 * the flag false unless the constructor is given it.
 */
using daltelor.Api;
using daltelor.Common;

namespace daltelor.Views.Tw
{
    public class TwSpecialEffect
    {
        public string desc { get; set; }
        public string code { get; set; }

        public string video { get; set; }

        public bool isChecked { get; set; }

        public TwSpecialEffect(string desc, string code, string video, bool isChecked = false)
        {
            this.desc = desc;
            this.code = code;
            this.video = video;
            this.isChecked = isChecked;
        }
    }
}
