/*
 * Static one-value relay. Setting Send stores a TwEdit_Anchor and calls every Get handler with it,
 * and reading Send returns the last value. Subscribe first: with no handler attached, the invoke
 * throws NullReferenceException.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_Anchor
    {
        private static Models.Tw.TwEdit_Anchor edit_Anchor;

        public delegate void PropertyChangedEventHandler(Models.Tw.TwEdit_Anchor e);

        public static event PropertyChangedEventHandler Get;

        public static Models.Tw.TwEdit_Anchor Send
        {
            get
            {
                return edit_Anchor;
            }
            set
            {
                edit_Anchor = value;
                Get.Invoke(edit_Anchor);
            }
        }
    }
}
