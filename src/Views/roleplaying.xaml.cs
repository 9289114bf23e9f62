/*
 * Shows the role-play list bound from RoleplayingVewModel and filters it by name as the user
 * types. On load the full ObservableCollection is remembered, so the filter can swap in a List of
 * matches and later restore the whole list. Clicking an item opens its popup through MainWindow,
 * or the login flow when no user id is stored.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views
{
	/// <summary>
	/// Roleplaying.xaml 的交互逻辑
	/// </summary>
	public partial class Roleplaying : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public Roleplaying()
        {
            InitializeComponent();
            this.DataContext = new daltelor.ViewModels.RoleplayingVewModel();
            this.Loaded += Assistant_Loaded;
        }

        private void Assistant_Loaded(object sender, RoutedEventArgs e)
        {
            // The filter is cleared first so its TextChanged handler puts the full collection back
            // in ItemsSource; otherwise the cast below would meet a filtered List and give null.
            if (filtMenuList.Text.Trim().ToString() != "")
            {
                filtMenuList.Text = "";
            }
            RoleplayingLists = rolePlayingList.ItemsSource as ObservableCollection<RolePlayingModel>;
        }

        private ObservableCollection<RolePlayingModel> RoleplayingLists = null;

        private void ClickAssist(object sender, MouseButtonEventArgs e)
        {
            RolePlayingModel model = (sender as FrameworkElement).DataContext as RolePlayingModel;
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            _mainWindow.ShowRolePlayingPopup(model);
        }

        private void filtMenuList_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (filtMenuList.Text.Trim().ToString() == "")
            {
                rolePlayingList.ItemsSource = RoleplayingLists;
            }
            else
            {
                // The match is case-sensitive and uses the trimmed text, e.g. "ab" matches "cab"
                // but not "AB".
                var result = RoleplayingLists.Where(a => a.name.Contains(filtMenuList.Text.Trim().ToString())).ToList();
                rolePlayingList.ItemsSource = result;
            }
        }
    }
}
