/*
 * Plain data for a writing assistant. The constructor copies the three strings unchanged, and no
 * property raises change notifications.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 写作助手：title 名称，text 介绍，firstAsk 打开对话时先发出的问题。
    /// </summary>
    public class AssistantModel
    {
        public string title { get; set; }
        public string text { get; set; }
        public string firstAsk { get; set; }

        public AssistantModel(string title, string text, string firstAsk)
        {
            this.title = title;
            this.text = text;
            this.firstAsk = firstAsk;
        }
    }
}
