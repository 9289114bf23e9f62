/*
 * Appends a timestamp line and then the message to error.log in the application's base directory,
 * creating the file if needed; each call opens and closes the file, and IO errors reach the
 * caller.
 */
using System;
using System.Text;

using System.IO;



namespace daltelor.Utils
{
    public class Log
    {
        public static void log(string logMessage)

        {
            
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "error.log";

            //向error.log文件写入(True表示追加)
            StreamWriter sw = new StreamWriter(filePath, true, Encoding.UTF8);
            sw.WriteLine(DateTime.Now);
            sw.WriteLine(logMessage);
            //关闭文件
            sw.Close();

        }

    }
}
