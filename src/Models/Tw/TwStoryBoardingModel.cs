/*
 * Pairs a screen prompt with its screen words for one storyboard frame, storing both strings as
 * given.
 */
namespace daltelor.Models.Tw
{
    public class TwStoryBoardingModel
    {
        public string screenPrompt { get; set; }
        public string screenWords { get; set; }

        public TwStoryBoardingModel(string screenPrompt, string screenWords)
        {
            this.screenPrompt = screenPrompt;
            this.screenWords = screenWords;
        }


    }
}
