/*
 * Draws one child element over an adorned element. It hosts the child as its only visual child and
 * sizes it to the adorned element's rendered size, so the child covers that element exactly.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace daltelor.Common
{
    /// <summary>
    /// 遮罩层：把一个子元素铺满显示在被装饰的元素（主窗口的 window 网格）之上。
    /// 加入 AdornerLayer 即显示，移除即关闭。
    /// </summary>
    public class OverlayAdorner : Adorner
    {
        private readonly UIElement child;

        public OverlayAdorner(UIElement adornedElement, UIElement child) : base(adornedElement)
        {
            this.child = child;
            // The child must be registered as a visual child, or it is not rendered as part of
            // this adorner.
            AddVisualChild(child);
        }

        /// <summary>
        /// Must match GetVisualChild, which returns the same child for any index.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => child;

        protected override Size MeasureOverride(Size constraint)
        {
            // Measures against the adorned element's current size instead of the constraint.
            // Before the first layout pass that size is 0 by 0.
            child.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
