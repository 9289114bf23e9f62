/*
 * Static channel for one mix-cut resource model. Each Send assignment stores the model and then
 * invokes Get with it, and later reads return it. Assigning before Get has any subscriber throws
 * NullReferenceException.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_MixCutResourceModel
    {
        private static Models.Tw.TwMixCutResourceModel templateContent;

        public delegate void PropertyChangedEventHandler(Models.Tw.TwMixCutResourceModel e);

        public static event PropertyChangedEventHandler Get;

        public static Models.Tw.TwMixCutResourceModel Send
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
