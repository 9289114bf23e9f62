// Stand-in for EleCho.WpfSuite.Layouts.StackPanel (not served by NuGet here): a vertical stack
// panel that leaves Spacing between its visible children.
using System;
using System.Windows;
using System.Windows.Controls;

namespace EleCho.WpfSuite.Layouts
{
    public class StackPanel : Panel
    {
        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(StackPanel),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size childAvailable = new Size(availableSize.Width, double.PositiveInfinity);
            double height = 0, width = 0;
            int visible = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(childAvailable);
                if (child.Visibility == Visibility.Collapsed) continue;
                height += child.DesiredSize.Height;
                width = Math.Max(width, child.DesiredSize.Width);
                visible++;
            }
            if (visible > 1) height += Spacing * (visible - 1);
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double offset = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed) continue;
                child.Arrange(new Rect(0, offset, finalSize.Width, child.DesiredSize.Height));
                offset += child.DesiredSize.Height + Spacing;
            }
            return finalSize;
        }
    }
}
