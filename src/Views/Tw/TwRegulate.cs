/*
 * Holds one selectable option as a description, a code and a checked flag that the constructor
 * sets, with the flag false unless given.
 */
using daltelor.Api;
using daltelor.Common;

namespace daltelor.Views.Tw
{
    public class TwRegulate
    {
        public string desc { get; set; }
        public string code { get; set; }

        public bool isChecked { get; set; }

        public TwRegulate(string desc, string code, bool isChecked = false)
        {
            this.desc = desc;
            this.code = code;
            this.isChecked = isChecked;
        }
    }
}
