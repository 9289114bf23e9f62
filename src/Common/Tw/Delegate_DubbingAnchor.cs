/*
 * Static hand-off for a dubbing anchor model. Writing Send records the model and synchronously
 * runs each Get handler with it, while reads return the stored copy. A write made before anything
 * subscribes to Get throws NullReferenceException.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_DubbingAnchor
    {
        private static Models.Tw.TwDubbingAnchorModel templateContent;

        public delegate void PropertyChangedEventHandler(Models.Tw.TwDubbingAnchorModel e);

        public static event PropertyChangedEventHandler Get;

        public static Models.Tw.TwDubbingAnchorModel Send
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
