/*
 * Static relay for a content string. Setting Send saves the text and runs every Get handler with
 * it, and reading gives back the saved text. Get must have a subscriber first, or the set throws
 * NullReferenceException.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_aiContent
    {
        private static string templateContent;

        public delegate void PropertyChangedEventHandler(string e);

        public static event PropertyChangedEventHandler Get;

        public static string Send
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
