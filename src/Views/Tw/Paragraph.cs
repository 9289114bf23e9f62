/*
 * Defines a plain paragraph holder with a settable text, and an adorner that marks where a dragged
 * item would drop. The adorner draws a blue line along the top or bottom edge of the adorned
 * element, inset 12 units on each side. It also draws a small filled downward triangle near the
 * right end of that line.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace daltelor.Views.Tw
{
    public class Paragraph
    {
        public string Content
        {
            get; set;
        }

        public Paragraph(string content)
        {
            this.Content = content;
        }
    }

    public class InsertAdorner : Adorner
    {
        private static readonly Pen LinePen =
            new Pen(Brushes.DodgerBlue, 2);

        /// <summary>
        /// An 8x8 triangle pointing down from the origin; OnRender moves it into place with a
        /// transform, so the shape itself never changes.
        /// </summary>
        private static readonly Geometry Triangle =
            Geometry.Parse("M 0,0 L 8,0 L 4,8 Z");

        private readonly bool _insertAfter;

        public InsertAdorner(UIElement adornedElement, bool insertAfter)
            : base(adornedElement)
        {
            _insertAfter = insertAfter;
            IsHitTestVisible = false; // 不影响拖放事件
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // The rectangle starts at the origin in the adorned element's own coordinates, so Top
            // is 0 and Bottom equals its rendered height.
            Rect rect = new Rect(AdornedElement.RenderSize);

            // 指示线的 Y 坐标
            double y = _insertAfter ? rect.Bottom : rect.Top;

            // 画横线
            dc.DrawLine(LinePen,
                new Point(rect.Left + 12, y),
                new Point(rect.Right - 12, y));

            // 画三角形（右侧）
            double triangleX = rect.Right - 24; // 离右边一点距离
            double triangleY = y - (_insertAfter ? 0 : 8); // after 在下方，before 在上方

            // The push must be paired with the Pop below, or the offset would also move everything
            // drawn after this adorner.
            dc.PushTransform(
                new TranslateTransform(triangleX, triangleY));

            dc.DrawGeometry(
                LinePen.Brush,
                null,
                Triangle);

            dc.Pop();
        }
    }

}
