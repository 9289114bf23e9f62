/*
 * Caps template downloads at five per day. The count and the day it belongs to are kept as two
 * string settings read and written through UserInfo. CanDownload also starts a new day when the
 * stored date is not today, so callers should call it before AddCount, which increments without
 * checking the date. GetRemainingDownloads applies the same day rule but writes nothing.
 */
using daltelor.Utils;
using System;

namespace daltelor.ViewModels.Ppt
{
    public class TemplateLimitService
    {
        private const string DownloadCountKey = "TemplateDownloadCount";
        private const string DownloadDateKey = "TemplateDownloadDate";
        private const int MaxDownloadsPerDay = 5;

        /// <summary>
        /// 检查是否可以下载（是否还有下载次数）
        /// </summary>
        public static bool CanDownload()
        {
            DateTime today = DateTime.Today;
            string todayStr = today.ToString("yyyy-MM-dd");
            string savedDate = UserInfo.GetSettingString(DownloadDateKey);
            string countStr = UserInfo.GetSettingString(DownloadCountKey);

            int currentCount = 0;
            if (countStr.Length > 0)
            {
                // A stored value that is not an integer makes int.Parse throw.
                currentCount = int.Parse(countStr);
            }

            // 如果没有记录过下载日期或者记录的不是今天，则重置计数器
            if (savedDate.Length == 0 || savedDate != todayStr)
            {
                // Resetting here is what starts a new day: a count of 5 saved yesterday becomes 0
                // and the call returns true.
                currentCount = 0;
                UserInfo.UpdateSettingString(DownloadCountKey, "0");
                UserInfo.UpdateSettingString(DownloadDateKey, todayStr);
            }

            // With today's date stored, a count of 4 gives true and 5 gives false.
            return currentCount < MaxDownloadsPerDay;
        }

        /// <summary>
        /// 增加下载计数
        /// </summary>
        public static void AddCount()
        {
            string countStr = UserInfo.GetSettingString(DownloadCountKey);
            int currentCount = 0;
            if (countStr.Length > 0)
            {
                currentCount = int.Parse(countStr);
            }

            // Increments whatever is stored even if it belongs to an earlier day, which is why
            // CanDownload must run first.
            currentCount++;
            UserInfo.UpdateSettingString(DownloadCountKey, currentCount.ToString() ?? "");
        }

        /// <summary>
        /// 获取剩余下载次数
        /// </summary>
        public static int GetRemainingDownloads()
        {
            DateTime today = DateTime.Today;
            string todayStr = today.ToString("yyyy-MM-dd");
            string savedDate = UserInfo.GetSettingString(DownloadDateKey);
            string countStr = UserInfo.GetSettingString(DownloadCountKey);

            int currentCount = 0;
            if (countStr.Length > 0)
            {
                currentCount = int.Parse(countStr);
            }

            // 如果没有记录过下载日期或者记录的不是今天，则返回最大值
            if (savedDate.Length == 0 || savedDate != todayStr)
            {
                // Unlike CanDownload, a stale day is not written back here. The stored count stays
                // until CanDownload or ResetCounter rewrites it.
                return MaxDownloadsPerDay;
            }

            // Clamped at zero: a stored count of 3 gives 2, and a count of 7 gives 0, not -2.
            return Math.Max(0, MaxDownloadsPerDay - currentCount);
        }

        /// <summary>
        /// 重置下载计数器
        /// </summary>
        public static void ResetCounter()
        {
            UserInfo.UpdateSettingString(DownloadCountKey, "0");
            UserInfo.UpdateSettingString(DownloadDateKey, DateTime.Today.ToString("yyyy-MM-dd"));
        }
    }
}
