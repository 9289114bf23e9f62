/*
 * A popup panel whose button closes it by asking the main window to close the equity popup. The
 * main window is found among the application's open windows when the panel is created.
 */
using daltelor.UserComponent;
using daltelor.Utils;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace daltelor.UserComponent
{
    /// <summary>
    /// Equity.xaml 的交互逻辑
    /// </summary>
    public partial class Equity : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows
.Cast<Window>()
.FirstOrDefault(window => window is MainWindow) as MainWindow;


        public Equity()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseEquityPopup();

           

        }

    }
}
