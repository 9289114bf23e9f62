/*
 * Pairs a saved setting's list position with its name; neither property raises change
 * notifications.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 已保存的一项改写设置（APP.OriSetArray 中的一条）。
    /// </summary>
    public class OriModel
    {
        public int index { get; set; }
        public string name { get; set; }

        public OriModel(int index, string name)
        {
            this.index = index;
            this.name = name;
        }
    }
}
