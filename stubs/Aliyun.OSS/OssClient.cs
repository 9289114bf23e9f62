// Stand-in for Aliyun OSS object storage (a server that can't be had here): a small working
// object store that keeps each object under a local folder and hands back a file URI to it.
using System;
using System.IO;

namespace Aliyun.OSS
{
    public class PutObjectResult
    {
    }

    public class OssClient
    {
        /// <summary>Folder that holds the buckets; one sub-folder per endpoint.</summary>
        private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "oss");

        private readonly string endpoint;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
            this.endpoint = endpoint;
        }

        private string ObjectPath(string bucketName, string key)
        {
            return Path.Combine(Root, endpoint, bucketName, key.Replace('/', Path.DirectorySeparatorChar));
        }

        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload)
        {
            string target = ObjectPath(bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(fileToUpload, target, true);
            return new PutObjectResult();
        }

        public Uri GeneratePresignedUri(string bucketName, string key)
        {
            string target = ObjectPath(bucketName, key);
            if (!File.Exists(target))
                throw new FileNotFoundException("No such object: " + bucketName + "/" + key, target);
            return new Uri(target);
        }
    }
}
