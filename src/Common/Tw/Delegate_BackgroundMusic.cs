/*
 * Passes a background music model between components through static state. Assigning Send saves it
 * and immediately hands it to each Get subscriber. At least one subscriber must exist before the
 * first assignment, or NullReferenceException is thrown.
 */
namespace daltelor.Common.Tw
{
    public class Delegate_BackgroundMusic
    {
        private static Models.Tw.TwBackgroundMusicModel templateContent;

        public delegate void PropertyChangedEventHandler(Models.Tw.TwBackgroundMusicModel e);

        public static event PropertyChangedEventHandler Get;

        public static Models.Tw.TwBackgroundMusicModel Send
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
