/*
 * Handles clicks on the workspace page's cards and section links, switching the main window's menu
 * and, for a logged-in user, opening the clicked item. Each card handler reads its item from the
 * clicked element's DataContext and calls the matching checkedMenu method first. It then either
 * opens login, if the stored user id is blank, or passes the item to a MainWindow method. The page
 * also shows an image popup on hover and keeps three elements sized to the page width.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using HandyControl.Controls;
using Newtonsoft.Json;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using static QRCoder.PayloadGenerator;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar;
using Border = System.Windows.Controls.Border;
using Image = System.Windows.Controls.Image;
using ScrollViewer = HandyControl.Controls.ScrollViewer;
using TextBox = System.Windows.Controls.TextBox;

namespace daltelor.Views
{
    /// <summary>
    /// WorkSpace.xaml 的交互逻辑
    /// </summary>
    public partial class WorkSpace : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Found once by scanning the open windows when the page is built. Every handler here
        /// forwards to it.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public WorkSpace()
        {
            InitializeComponent();
            this.DataContext = new WorkSpaceViewModel();
        }

        /// <summary>
        /// The menu switches before the login check, so a user who is not logged in still lands on
        /// this menu with login opened. A user id of only spaces counts as logged out.
        /// </summary>
        private void ClickCreation(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu5(null, null);
            // The model is null when the DataContext is not a CreationContentModel, and it is
            // passed on as it is.
            var model = (sender as FrameworkElement).DataContext as CreationContentModel;
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
            }
            else
                _mainWindow.ShowCustomizeAiPage(model, null);
        }

        public void ClickVip(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.ClickVip(null, null);
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            // The image source is read from APP.SamllImage as a relative URI on every hover.
            SamllImage.Source = new BitmapImage(new Uri(global::daltelor.Common.APP.SamllImage, UriKind.Relative));
            // Closing before opening makes the popup show again even when it was already open.
            showAppletPopup.IsOpen = false;
            showAppletPopup.IsOpen = true;
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            showAppletPopup.IsOpen = false;
        }



        private void ClickAssist(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu4(null, null);
            var model = (sender as FrameworkElement).DataContext as RolePlayingModel;
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
            }
            else
                _mainWindow.ShowRolePlayingPopup(model);
        }

        /// <summary>
        /// Same order as the other card handlers: switch the menu, then require a non-blank user id
        /// before opening the document item.
        /// </summary>
        private void ClickConversion(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu8(null, null);
            var model = (sender as FrameworkElement).DataContext as DocumentsModel;
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
            }
            else
                _mainWindow.ShowDocument(model);
        }

        private void CheckMakeWorks(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu5(null, null);
        }

        private void CheckAssistant(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu4(null, null);
        }

        private void CheckConversion(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _mainWindow.checkedMenu8(null, null);
        }


        /// <summary>
        /// Keeps ws_1, PopImage and ws_3 at one seventh of the page width. For example, an
        /// ActualWidth of 1400 gives each a height of 200.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (ws_1 as FrameworkElement).Height = (workspacePage as FrameworkElement).ActualWidth / 7;
            (PopImage as FrameworkElement).Height = (workspacePage as FrameworkElement).ActualWidth / 7;
            (ws_3 as FrameworkElement).Height = (workspacePage as FrameworkElement).ActualWidth / 7;
        }
    }
}
