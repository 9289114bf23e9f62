// Stand-in for Microsoft.International.Converters.TraditionalChineseToSimplifiedConverter (not
// served by NuGet here): hands the conversion on to Windows' own LCMapStringEx mapping.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.International.Converters.TraditionalChineseToSimplifiedConverter
{
    public enum ChineseConversionDirection
    {
        SimplifiedToTraditional,
        TraditionalToSimplified
    }

    public static class ChineseConverter
    {
        private const uint LCMAP_SIMPLIFIED_CHINESE = 0x02000000;
        private const uint LCMAP_TRADITIONAL_CHINESE = 0x04000000;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int LCMapStringEx(string lpLocaleName, uint dwMapFlags, string lpSrcStr, int cchSrc,
            [Out] char[] lpDestStr, int cchDest, IntPtr lpVersionInformation, IntPtr lpReserved, IntPtr sortHandle);

        public static string Convert(string text, ChineseConversionDirection direction)
        {
            if (string.IsNullOrEmpty(text)) return text;
            uint flags = direction == ChineseConversionDirection.TraditionalToSimplified
                ? LCMAP_SIMPLIFIED_CHINESE : LCMAP_TRADITIONAL_CHINESE;
            int length = LCMapStringEx("zh-CN", flags, text, text.Length, null, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (length <= 0) throw new InvalidOperationException("LCMapStringEx failed: " + Marshal.GetLastWin32Error());
            char[] result = new char[length];
            LCMapStringEx("zh-CN", flags, text, text.Length, result, length, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            return new string(result);
        }
    }
}
