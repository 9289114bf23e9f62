/*
 * Lists assistant entries, filters them by title as the user types, and hands a clicked entry to
 * the main window. The loaded handler stores the list's items source as the full collection, which
 * the filter handler swaps for filtered copies or restores.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views;
/// <summary>
/// Assistant.xaml 的交互逻辑
/// </summary>
public partial class Assistant : Page
{

    /// <summary>
    /// Taken from the open windows when the page is built; null if no MainWindow is open at that
    /// moment.
    /// </summary>
    private MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
    ObservableCollection<AssistantModel> AssistantLists = null;
    public Assistant()
    {
        InitializeComponent();
        DataContext = new AssistantVewModel();
        this.Loaded += Assistant_Loaded;
    }

    private void Assistant_Loaded(object sender, RoutedEventArgs e)
    {
        // On a reload, clearing a leftover filter first restores the stored collection through the
        // filter handler, so the cast below never meets a filtered List.
        if (filtMenuList.Text.Trim().ToString() != "")
        {
            filtMenuList.Text = "";
        }
        AssistantLists = (ObservableCollection<AssistantModel>)assistantList.ItemsSource;
    }
    private void ClickAssist(object sender, MouseButtonEventArgs e)
    {
        AssistantModel assistantVewModel =  ((FrameworkElement)sender).DataContext as AssistantModel;
        // A blank stored user id means nobody is logged in, so the login opens instead of the
        // popup.
        if (UserInfo.GetSettingString("userid").Trim().Length == 0)
        {
            _mainWindow.ClickLogin(null,null);
        }
        else
        {
            _mainWindow.ShowAssistantPopup(assistantVewModel);
        }
    }


    private void GoAssist(AssistantModel assistantVewModel)
    {
        _mainWindow.GoCreationPage(assistantVewModel);
    }

    private void filtMenuList_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (filtMenuList.Text.Trim().ToString() == "")
        {
            assistantList.ItemsSource = AssistantLists;
        }
        else
        {
            // Trimmed, case-sensitive substring match: "ab" finds "Tab" but not "AB".
            var AssistantsFilts = AssistantLists.Where(a => a.title.Contains(filtMenuList.Text.Trim().ToString())).ToList();
            assistantList.ItemsSource = AssistantsFilts;
        }
    }
}
