/*
 * Reports a file's size in whole megabytes and an audio file's length in whole seconds. Both
 * methods return 0 instead of throwing when the file cannot be opened or read.
 */
using System;
using NAudio.Wave;

namespace daltelor.Utils
{
    public class MediaInfo
    {

        public static int GetMediaSize(string path)
        {
            try
            {

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
                long size = fileInfo.Length;
                // Divides by 1024*1024 bytes per megabyte, and Convert.ToInt32 rounds to the
                // nearest integer, with halves going to the even number: 1,572,864 bytes is 1.5 MB
                // and gives 2.
                double convertValue = size / (double)(1024 * 1024);
                return Convert.ToInt32(convertValue);
            }
            catch (Exception)
            {
                return 0;
            }

        }

        public static int GetVideoTime(string path)
        {
            try
            {
                AudioFileReader reader = new AudioFileReader(path);
                TimeSpan totalTime = reader.TotalTime;
                // The cast truncates the fraction, so 95.9 seconds gives 95.
                int second = (int)totalTime.TotalSeconds;
                reader.Dispose();

                return second;
            }
            catch (Exception)
            {
                return 0;
            }

        }
    }
}
