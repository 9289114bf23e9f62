namespace daltelor.Models.Tw
{
    /// <summary>
    /// 通过 Common/Tw/Delegate_Anchor 在页面之间传递的配音员选择。
    /// </summary>
    public class TwEdit_Anchor
    {
    }
}
