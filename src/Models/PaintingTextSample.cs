/*
 * Sample prompt that refers to a style and a resolution only by id strings. Nothing here checks
 * that those ids match existing options.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 文生图的示例描述：desc 是描述词，styleId / resolutionId 是它配套的风格和比例。
    /// </summary>
    public class PaintingTextSample
    {
        public string name { get; set; }
        public string desc { get; set; }
        public string styleId { get; set; }
        public string resolutionId { get; set; }

        public PaintingTextSample(string name, string desc, string styleId, string resolutionId)
        {
            this.name = name;
            this.desc = desc;
            this.styleId = styleId;
            this.resolutionId = resolutionId;
        }
    }
}
