/*
 * Uploads local files to Aliyun OSS buckets and returns a presigned URL for the stored object. The
 * two methods each use their own endpoint, bucket and credential constants and build a new
 * OssClient on every call. uploadShangHaiOss also shows a loading dialog on the UI thread while
 * the upload runs.
 */
using Aliyun.OSS;
using System;
using System.Windows;

namespace daltelor.Utils
{
    public static class AliyunOssUtil
    {
        public static string bucketName = "webtts";
        private const string accessKeyId = "YOUR_ACCESS_KEY_ID";
        private const string accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
        private const string endpoint = "oss-cn-qingdao.aliyuncs.com";

        /// <summary>
        /// PutObject uploads synchronously, and its exceptions are not caught here, so they reach
        /// the caller.
        /// </summary>
        public static Uri upload(string objectName,string localFilename)
        {
            var client = new OssClient(endpoint, accessKeyId, accessKeySecret);
            var result = client.PutObject(bucketName, objectName, localFilename);
            var url = client.GeneratePresignedUri(bucketName, objectName);
            return url;

        }





        public static string bucketName_shanghai = "mysmallapp";
        private const string accessKeyId_shanghai = "YOUR_ACCESS_KEY_ID";
        private const string accessKeySecret_shanghai = "YOUR_ACCESS_KEY_SECRET";
        private const string endpoint_shanghai = "oss-cn-shanghai.aliyuncs.com";

        public static Uri uploadShangHaiOss(string objectName, string localFilename)
        {
            try
            {
                // Dispatcher.Invoke runs the dialog call on the UI thread and waits, so this
                // method can be called from a worker thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TwDialogUtil.ShowLoadingDialog();
                });
                var client = new OssClient(endpoint_shanghai, accessKeyId_shanghai, accessKeySecret_shanghai);
                var result = client.PutObject(bucketName_shanghai, objectName, localFilename);
                var url = client.GeneratePresignedUri(bucketName_shanghai, objectName);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TwDialogUtil.CloseLoadingDialog();
                });
                return url;
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the dialog closed, then the original exception
                // is rethrown with its stack trace intact.
                MessageBox.Show(ex.ToString());
                TwDialogUtil.CloseLoadingDialog();
                throw;
            }

        }



    }
}
