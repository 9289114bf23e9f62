/*
 * Relays a font position string statically. Assigning Send keeps the string and calls the Get
 * handlers with it. Attach a handler before the first assignment; with none,
 * NullReferenceException is thrown.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_FontPosition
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
