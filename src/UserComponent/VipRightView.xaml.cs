/*
 * A user control whose Close handler looks through the application's open windows for the
 * MainWindow and calls its CloseVipRight; the mouse-down handler on the border does nothing.
 */
using System.Linq;
using System.Reflection.Metadata;
using System.Security.Policy;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.UserComponent
{
    public partial class VipRightView : UserControl
    {
        public VipRightView()
        {
            InitializeComponent();
        }
        private void Close(object sender, System.Windows.RoutedEventArgs e)
        {
            var _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            _mainWindow.CloseVipRight();
        }
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
