/*
 * Downloads a URL to a file and reports the outcome as a status string, and offers a save dialog
 * to fetch the WebView2 installer through it. DownloadFile returns "1" on success and "-1" after
 * logging any exception. DownloadWebViewRuntime turns that status into a message box.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;
using System.Net.Http.Json;

namespace daltelor.Utils
{
    public class Download
    {
        public static async Task<string> DownloadFile(string url,string savePath)
        {
            try
            {

                using (WebClient client = new WebClient())
                {
                    await client.DownloadFileTaskAsync(url,savePath);
                    return "1";
                }

            }
            catch (Exception ex)
            {
                Log.log(ex.ToString());
                return "-1";
            }


        }
        public static async void DownloadWebViewRuntime(string url)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "MicrosoftEdgeWebview2Setup.exe下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "exe";
            saveFileDialog.Filter = "文件|*.exe";
            saveFileDialog.FileName = "MicrosoftEdgeWebview2Setup.exe";
            // ShowDialog returns false when the user cancels, which ends the method before any
            // download starts.
            if (!saveFileDialog.ShowDialog().Value) return;
            string path = saveFileDialog.FileName;

            string re = await DownloadFile(url, path);
            if (re == "1")
            {
                MessageBox.Show("下载完成!");
            }
            else
            {
                MessageBox.Show("下载失败，请重试!");
            }

        }

    }
}
