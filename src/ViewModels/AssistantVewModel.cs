using System.Collections.ObjectModel;
using daltelor.Models;

namespace daltelor.ViewModels
{
    /// <summary>
    /// Holds the fixed list of writing assistants; like WorkSpaceViewModel nothing here calls the
    /// server, and the list keeps the order it is added in.
    /// </summary>
    class AssistantVewModel
    {
        public ObservableCollection<AssistantModel> AssistantLists { get; set; } = new ObservableCollection<AssistantModel>();

        public AssistantVewModel()
        {
            initAssistantLists();
        }

        private void initAssistantLists()
        {
            AssistantLists.Add(new AssistantModel("写作助手", "帮你写文章、改句子、想标题", "你好，请帮我写一篇文章"));
            AssistantLists.Add(new AssistantModel("翻译助手", "中英文互译，地道又准确", "你好，请帮我翻译一段文字"));
            AssistantLists.Add(new AssistantModel("周报助手", "输入本周工作内容，帮你整理成周报", "你好，请帮我写一份周报"));
            AssistantLists.Add(new AssistantModel("邮件助手", "帮你写出得体的工作邮件", "你好，请帮我写一封工作邮件"));
            AssistantLists.Add(new AssistantModel("文案助手", "营销文案、朋友圈文案一键生成", "你好，请帮我写一段营销文案"));
            AssistantLists.Add(new AssistantModel("学习助手", "解答学习中的问题，讲清楚知识点", "你好，我有一个学习上的问题"));
            AssistantLists.Add(new AssistantModel("编程助手", "解答编程问题，帮你写代码", "你好，我有一个编程问题"));
            AssistantLists.Add(new AssistantModel("旅行助手", "帮你规划行程，推荐景点和美食", "你好，请帮我规划一次旅行"));
        }
    }
}
