// Stand-in for the HandyControl library (not served by NuGet here): the controls, attached
// properties and message helpers that daltelor's views call, built on plain WPF.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

[assembly: System.Windows.Markup.XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    /// <summary>A text box whose placeholder and title come from InfoElement (see Theme.xaml).</summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
    }

    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
        /// <summary>
        /// IsInertiaEnabled is stored but nothing reads it, so scrolling here has no inertia,
        /// unlike HandyControl, where setting it turns on inertial scrolling.
        /// </summary>
        public static readonly DependencyProperty IsInertiaEnabledProperty =
            DependencyProperty.Register(nameof(IsInertiaEnabled), typeof(bool), typeof(ScrollViewer), new PropertyMetadata(false));

        public bool IsInertiaEnabled
        {
            get => (bool)GetValue(IsInertiaEnabledProperty);
            set => SetValue(IsInertiaEnabledProperty, value);
        }
    }

    /// <summary>
    /// A plain ContentControl: a content change shows no transition animation, unlike
    /// HandyControl's control, which animates the change.
    /// </summary>
    public class TransitioningContentControl : System.Windows.Controls.ContentControl
    {
    }

    /// <summary>An indeterminate progress line.</summary>
    public class LoadingLine : System.Windows.Controls.ProgressBar
    {
        public LoadingLine()
        {
            IsIndeterminate = true;
            Height = 4;
        }
    }

    public static class InfoElement
    {
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(InfoElement), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.RegisterAttached("Title", typeof(string), typeof(InfoElement), new PropertyMetadata(null));

        public static string GetPlaceholder(DependencyObject element) => (string)element.GetValue(PlaceholderProperty);
        public static void SetPlaceholder(DependencyObject element, string value) => element.SetValue(PlaceholderProperty, value);
        public static string GetTitle(DependencyObject element) => (string)element.GetValue(TitleProperty);
        public static void SetTitle(DependencyObject element, string value) => element.SetValue(TitleProperty, value);
    }

    /// <summary>Short notices shown for a few seconds at the top of the active window.</summary>
    public static class Growl
    {
        /// <summary>
        /// The token argument is ignored and each notice is its own popup over the active window,
        /// unlike HandyControl, which sends a notice to the Growl panel registered under that
        /// token.
        /// </summary>
        public static void Info(string message, string token = "") => Show(message, Brushes.SteelBlue);
        public static void Warning(string message, string token = "") => Show(message, Brushes.DarkOrange);
        public static void Success(string message, string token = "") => Show(message, Brushes.SeaGreen);

        private static void Show(string message, Brush background)
        {
            var app = Application.Current;
            if (app == null) return;
            app.Dispatcher.Invoke(() =>
            {
                Window owner = null;
                foreach (Window w in app.Windows) if (w.IsActive) owner = w;
                owner ??= app.MainWindow;
                var popup = new Popup
                {
                    PlacementTarget = owner,
                    Placement = PlacementMode.Relative,
                    AllowsTransparency = true,
                    Child = new System.Windows.Controls.Border
                    {
                        Background = background,
                        CornerRadius = new CornerRadius(4),
                        Padding = new Thickness(16, 8, 16, 8),
                        Child = new System.Windows.Controls.TextBlock { Text = message, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap, MaxWidth = 360 }
                    }
                };
                if (owner != null)
                {
                    popup.HorizontalOffset = Math.Max(0, owner.ActualWidth / 2 - 180);
                    popup.VerticalOffset = 40;
                }
                popup.IsOpen = true;
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                timer.Tick += (s, e) => { timer.Stop(); popup.IsOpen = false; };
                timer.Start();
            });
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption = null, MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon, defaultResult);
        }
    }
}
