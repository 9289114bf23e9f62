/*
 * Takes two texts, shows a live character count for each, and on request passes both to
 * FileComparer.SimilarityCos once neither is empty. Each text has its own clear button that asks
 * for confirmation before emptying that box and resetting its count.
 */
using Legalsoft.Truffer;
using HandyControl.Controls;
using daltelor.Common;
using daltelor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace daltelor.Views;
/// <summary>
/// Compare.xaml 的交互逻辑
/// </summary>
public partial class Compare : Page
{
    public Compare()
    {
        InitializeComponent();
    }

    private void InputTextChanged(object sender, TextChangedEventArgs e)
    {
        if ("" == inputText.Text)
        {
            textCount.Text = "0";
        }
        else
        {
            var str = "";
            // Line breaks are removed and outer spaces trimmed before counting: "ab", a CRLF, then
            // " cd " becomes "ab cd", counted as 5.
            str = inputText.Text.Replace("\r\n", "");
            textCount.Text = str.Trim().Length.ToString();
        }
    }

    private void InputTextChanged2(object sender, TextChangedEventArgs e)
    {
        if ("" == inputText2.Text)
        {
            textCount2.Text = "0";
        }
        else
        {
            // Unlike the first box, the raw length is shown, so line breaks and spaces are counted
            // too.
            textCount2.Text = inputText2.Text.Length.ToString();
        }
    }
    private void ClickInput(object sender, RoutedEventArgs e)
    {
        // The boxes are checked in turn and the first empty one gets a notice; the comparison runs
        // only when both hold text.
        if ("" == inputText.Text)
        {
            Growl.Info("请输入第一个文本", "");
            return;
        }
        else if ("" == inputText2.Text)
        {
            Growl.Info("请输入第二个文本", "");
            return;
        }
        else
        {
            var result = FileComparer.SimilarityCos(inputText.Text, inputText2.Text);
            if (result != null)
            {
            }
        }
    }

    private void ClickOutput(object sender, RoutedEventArgs e)
    {
    }
    private void ClickClear(object sender, RoutedEventArgs e)
    {
        var msgBoxResult = HandyControl.Controls.MessageBox.Show("是否清空第一个文本", APP.AppName, MessageBoxButton.YesNoCancel, MessageBoxImage.None, MessageBoxResult.None);
        // Only Yes clears; No and Cancel leave the text as it is.
        switch (msgBoxResult)
        {
            case MessageBoxResult.No:
                break;
            case MessageBoxResult.Yes:
                ClearText();
                break;
        }
    }

    private void ClearText()
    {
        textCount.Text = "0";
        inputText.Text = "";
    }
    private void ClickClear2(object sender, RoutedEventArgs e)
    {
        var msgBoxResult = HandyControl.Controls.MessageBox.Show("是否清空第二个文本", APP.AppName, MessageBoxButton.YesNoCancel, MessageBoxImage.None, MessageBoxResult.None);
        switch (msgBoxResult)
        {
            case MessageBoxResult.No:
                break;
            case MessageBoxResult.Yes:
                ClearText2();
                break;
        }
    }

    private void ClearText2()
    {
        textCount2.Text = "0";
        inputText2.Text = "";
    }
}
