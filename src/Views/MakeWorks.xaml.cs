/*
 * Lists creation templates, lets the user filter them by title and opens the clicked one. On
 * Loaded, the list's current ItemsSource is kept in TemplateData so that an empty filter can
 * restore it. A non-empty filter rebuilds the list from the JSON stored under the "templateDatas"
 * setting, keeping items whose title contains the trimmed text. Opening an item needs a logged-in
 * user and goes through the main window.
 */
using daltelor.Common;
using daltelor.Models;
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Page = System.Windows.Controls.Page;
using Window = System.Windows.Window;
using daltelor.Utils;
using daltelor.Api;

namespace daltelor.Views
{
    /// <summary>
    /// MakeWorks.xaml 的交互逻辑
    /// </summary>
    public partial class MakeWorks : Page
    {

        /// <summary>
        /// Holds the unfiltered item source captured on Loaded, which is restored whenever the
        /// filter is cleared.
        /// </summary>
        private ObservableCollection<CreationContentModel> TemplateData = null;
        MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public MakeWorks()
        {
            InitializeComponent();
            Loaded += MakeWorks_Loaded;
            DataContext = new ViewModels.CreationModel();


        }

        private void MakeWorks_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears any filter text left over from an earlier visit each time the page loads.
            if (filtMenuList.Text.Trim().ToString() != "")
            {
                filtMenuList.Text = "";
            }
            TemplateData = (ObservableCollection<CreationContentModel>)templateDataList.ItemsSource;
        }

        private void ClickCreation(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the template item it shows.
            CreationContentModel item = (sender as FrameworkElement).DataContext as CreationContentModel;
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            _mainWindow.ShowCustomizeAiPage(item, null); 
          
        }

        private void filtMenuList_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (filtMenuList.Text.Trim() == "")
            {
                templateDataList.ItemsSource = TemplateData;
            }
            else
            {
                ObservableCollection<CreationContentModel> collections = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                // Matching is case-sensitive and uses the trimmed filter, so "  ad " matches
                // titles containing "ad".
                List<CreationContentModel> list = collections.Where(a => (a.title).Contains(filtMenuList.Text.Trim())).ToList();
                templateDataList.ItemsSource = list;
            }
        }
        /// <summary>
        /// Forwards to the main window's VIP dialog.
        /// </summary>
        public void ClickVip(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ClickVip(null, null);
        }

    }
}
