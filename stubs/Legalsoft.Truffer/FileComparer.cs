// Stand-in for Legalsoft.Truffer (not served by NuGet here): text similarity as the cosine of
// the two texts' character counts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Legalsoft.Truffer
{
    public static class FileComparer
    {
        public static double SimilarityCos(string text1, string text2)
        {
            var a = Count(text1);
            var b = Count(text2);
            double dot = a.Where(p => b.ContainsKey(p.Key)).Sum(p => (double)p.Value * b[p.Key]);
            double norm = Math.Sqrt(a.Values.Sum(v => (double)v * v)) * Math.Sqrt(b.Values.Sum(v => (double)v * v));
            return norm == 0 ? 0 : dot / norm;
        }

        private static Dictionary<char, int> Count(string text)
        {
            var counts = new Dictionary<char, int>();
            foreach (char c in text ?? "")
            {
                counts[c] = counts.TryGetValue(c, out int n) ? n + 1 : 1;
            }
            return counts;
        }
    }
}
