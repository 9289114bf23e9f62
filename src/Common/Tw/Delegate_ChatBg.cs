/*
 * Shares a chat background model statically: a write to Send keeps the value for later reads and
 * fires Get with it. Get must already have a handler when Send is written, or the call throws
 * NullReferenceException.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_ChatBg
    {
        private static Models.Tw.TwChatBgModel templateContent;

        public delegate void PropertyChangedEventHandler(Models.Tw.TwChatBgModel e);

        public static event PropertyChangedEventHandler Get;

        public static Models.Tw.TwChatBgModel Send
        {
            get
            {
                return templateContent;
            }
            set
            {
                templateContent = value;
                Get.Invoke(templateContent);
            }
        }
    }
}
