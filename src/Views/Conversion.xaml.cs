/*
 * Lists documents, filters them by title as the user types, and opens a clicked document through
 * the main window, or the login when no user id is stored. The loaded handler stores the list's
 * items source as the full collection; the filter handler swaps it for filtered copies and
 * restores it when the filter is emptied.
 */
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = HandyControl.Controls.MessageBox;

namespace daltelor.Views;
/// <summary>
/// Conversion.xaml 的交互逻辑
/// </summary>
public partial class Conversion : Page
{
    ObservableCollection<DocumentsModel> DocumentDatas = null;
    /// <summary>
    /// Looked up once when the page is built; null if no MainWindow is open at that point.
    /// </summary>
    private MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
    public Conversion()
    {
        InitializeComponent();
        this.Loaded += Conversion_Loaded;
        DataContext = new CreationModel();
    }

    private void Conversion_Loaded(object sender, RoutedEventArgs e)
    {
        // Emptying a leftover filter first puts the stored collection back, so the cast below
        // reads an ObservableCollection.
        if (filtMenuList.Text.Trim().ToString() != "")
        {
            filtMenuList.Text = "";
        }
        DocumentDatas = (ObservableCollection<DocumentsModel>)DocumentDataList.ItemsSource;
    }

    private void ClickAssist(object sender, MouseButtonEventArgs e)
    {
        DocumentsModel documentsModel = ((FrameworkElement)sender).DataContext as DocumentsModel;
        if (UserInfo.GetSettingString("userid").Trim().Length == 0)
        {
            _mainWindow.ClickLogin(null, null);
        }
        else
        {
            GoAssist(documentsModel);
        }
    }

    private void GoAssist(DocumentsModel documentsModel)
    {
        _mainWindow.ShowDocument(documentsModel);
    }

    private void filtMenuList_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (filtMenuList.Text.Trim() == "")
        {
            DocumentDataList.ItemsSource = DocumentDatas;
        }
        else
        {
            // Trimmed, case-sensitive substring match; the filtered List is a snapshot that later
            // changes to the collection do not reach.
            var AssistantsFilts = DocumentDatas.Where(a => a.title.Contains(filtMenuList.Text.Trim())).ToList();
            DocumentDataList.ItemsSource = AssistantsFilts;
        }
    }
}
