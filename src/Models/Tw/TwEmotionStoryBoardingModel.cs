/*
 * Storyboard entry holding a prompt and a spoken line as plain strings. The constructor stores
 * them as given, empty prompt included.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 表情包推文的一个分镜，和 TwStoryBoardingModel 一样以 JSON 发送：画面描述为空，只带台词。
    /// </summary>
    public class TwEmotionStoryBoardingModel
    {
        public string screenPrompt { get; set; }
        public string screenWords { get; set; }

        public TwEmotionStoryBoardingModel(string screenPrompt, string screenWords)
        {
            this.screenPrompt = screenPrompt;
            this.screenWords = screenWords;
        }
    }
}
