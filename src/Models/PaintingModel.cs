namespace daltelor.Models
{
    /// <summary>
    /// 绘画风格选项：type 是请求时发送的风格值（styles）。
    /// </summary>
    public class PaintingModel
    {
        public string type { get; set; }
    }
}
