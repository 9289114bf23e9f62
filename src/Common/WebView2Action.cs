/*
 * Turns a string message into actions on the main window. action finds the open MainWindow and
 * then runs all work through Dispatcher.Invoke. That call executes on the UI thread and blocks the
 * caller until it finishes. Message "0" steps back from the page chosen by workType, "1" opens the
 * VIP view, and "3" closes the loading view. "4" handles a used-up daily quota through
 * APP.PptMenu, and any other text goes to DownLoad.
 */
using Aliyun.OSS;
using daltelor;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace daltelor.Common
{
    internal class WebView2Action
    {
        public static void action(string message,string pptName, int workType)
        {
            // 获取主窗口实例
            var _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
           
            // 在UI线程上执行操作
            Application.Current.Dispatcher.Invoke(() =>
            {
                Trace.WriteLine("-----------"+message);
                if (message == "0")
                {
                    // workType 0 to 4 pick the same five pages as PptMenu "1" to "5", offset by
                    // one; e.g. workType 2 and PptMenu "3" both go to textPpt. The value 5 returns
                    // to the works list, and other values do nothing.
                    if (workType == 0)
                    {
                        _mainWindow.subjectPpt.Back();
                    }
                    else if (workType == 1)
                    {
                        _mainWindow.documentPpt.Back();
                    }
                    else if (workType == 2)
                    {
                        _mainWindow.textPpt.Back();
                    }
                    else if (workType == 3)
                    {
                        _mainWindow.outlinePpt.Back();
                    }
                    else if (workType == 4)
                    {
                        _mainWindow.templatePpt.Back();
                    }
                    else if (workType == 5)
                    {
                        _mainWindow.BackToWorks();
                    }
                }
                else if (message == "1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else if (message == "3")
                {
                    _mainWindow.CloseWebView2Loading();
                }
                else if (message == "4")
                {
                    // MessageBox.Show blocks until dismissed, so opening VIP, closing the loading
                    // view and stepping back all wait for the user.
                    MessageBox.Show("今日次数已用完!");
                    _mainWindow.ClickVip(null, null);
                    _mainWindow.CloseLoading();
                    if(APP.PptMenu == "1")
                    {
                        _mainWindow.subjectPpt.Back();
                    }
                    else if(APP.PptMenu == "2")
                    {
                        _mainWindow.documentPpt.Back();
                    }
                    else if (APP.PptMenu == "3")
                    {
                        _mainWindow.textPpt.Back();
                    }
                    else if (APP.PptMenu == "4")
                    {
                        _mainWindow.outlinePpt.Back();
                    }
                    else if (APP.PptMenu == "5")
                    {
                        _mainWindow.templatePpt.Back();
                    }
                    
                }
                else
                {
                    // Any unmatched message, including "2" and empty text, is handed to DownLoad
                    // together with pptName.
                    _mainWindow.DownLoad(message,pptName);
                }
            });
        }


        public static void isVip()
        {

        }
    }
}
