/*
 * Hosts a WebBrowser in a borderless child window and keeps that window over a placeholder
 * element. The constructor wires every event. Once the owner window first renders, the child is
 * owned, positioned and shown. Owner moves and placeholder resizes reposition it, and closing the
 * owner closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace daltelor.UserComponent
{
    /// <summary>
    /// 把一个 WebBrowser 放在无边框的子窗口里，浮在占位元素的位置上，随宿主窗口移动、缩放和关闭。
    /// </summary>
    public class WebBrowserOverlay
    {
        private readonly FrameworkElement placementTarget;
        private readonly Window window;

        public WebBrowser WebBrowser { get; } = new WebBrowser();

        public WebBrowserOverlay(FrameworkElement placementTarget)
        {
            this.placementTarget = placementTarget;
            // The placeholder must already be inside a window, because the owner is used right
            // away to subscribe to events.
            Window owner = Window.GetWindow(placementTarget);
            window = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Content = WebBrowser
            };
            owner.ContentRendered += (s, e) =>
            {
                // Owning keeps the child window above the host window; this happens after the
                // first render, when the host is on screen.
                window.Owner = owner;
                Reposition();
                window.Show();
            };
            owner.LocationChanged += (s, e) => Reposition();
            placementTarget.SizeChanged += (s, e) => Reposition();
            owner.Closed += (s, e) => window.Close();
        }

        private void Reposition()
        {
            PresentationSource source = PresentationSource.FromVisual(placementTarget);
            // Skips repositioning while the placeholder has no presentation source, for example
            // before it is shown.
            if (source == null) return;
            // PointToScreen returns device pixels, and TransformFromDevice converts them to
            // device-independent units for Left and Top. For example, at 150% scaling a screen
            // point of 300,150 becomes 200,100.
            Point topLeft = source.CompositionTarget.TransformFromDevice.Transform(placementTarget.PointToScreen(new Point(0, 0)));
            window.Left = topLeft.X;
            window.Top = topLeft.Y;
            // ActualWidth and ActualHeight are already device-independent, so they need no
            // conversion.
            window.Width = placementTarget.ActualWidth;
            window.Height = placementTarget.ActualHeight;
        }
    }
}
