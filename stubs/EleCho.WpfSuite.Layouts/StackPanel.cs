// Stand-in for EleCho.WpfSuite.Layouts.StackPanel (not served by NuGet here): a stack panel
// that leaves Spacing between its visible children.
using System;
using System.Windows;
using System.Windows.Controls;

namespace EleCho.WpfSuite.Layouts
{
    public class StackPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(StackPanel),
                new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(StackPanel),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            Size childAvailable = horizontal
                ? new Size(double.PositiveInfinity, availableSize.Height)
                : new Size(availableSize.Width, double.PositiveInfinity);
            double along = 0, across = 0;
            int visible = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(childAvailable);
                if (child.Visibility == Visibility.Collapsed) continue;
                Size d = child.DesiredSize;
                along += horizontal ? d.Width : d.Height;
                across = Math.Max(across, horizontal ? d.Height : d.Width);
                visible++;
            }
            if (visible > 1) along += Spacing * (visible - 1);
            return horizontal ? new Size(along, across) : new Size(across, along);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            double offset = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child.Visibility == Visibility.Collapsed) continue;
                Size d = child.DesiredSize;
                if (horizontal)
                {
                    child.Arrange(new Rect(offset, 0, d.Width, finalSize.Height));
                    offset += d.Width + Spacing;
                }
                else
                {
                    child.Arrange(new Rect(0, offset, finalSize.Width, d.Height));
                    offset += d.Height + Spacing;
                }
            }
            return finalSize;
        }
    }
}
