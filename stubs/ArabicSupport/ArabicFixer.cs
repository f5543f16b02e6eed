// Stand-in for ArabicSupport.ArabicFixer: letters (U+0621..U+064A) to their joined presentation forms (U+FE70..U+FEFC, lam-alef ligatures included), then the line reversed for left-to-right display, marks kept after their letter and runs of Latin letters and digits kept in their order.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Presentation forms per letter from U+0621 ('-' not a letter): 1 joins no side, 2 joins the letter before only, 4 joins both; their forms follow one another from U+FE80.
        const string Forms = "12222424244444222244444444------4444444224";
        static readonly Dictionary<char, int> s_Base = new Dictionary<char, int>();

        static ArabicFixer()
        {
            int code = 0xFE80;
            for (int i = 0; i < Forms.Length; i++)
                if (Forms[i] != '-') { s_Base[(char)(0x0621 + i)] = code; code += Forms[i] - '0'; }
        }

        static int Kind(char c) { return c == '\u0640' ? 4 : s_Base.ContainsKey(c) ? Forms[c - 0x0621] - '0' : 0; }
        static bool IsMark(char c) { return c >= '\u064B' && c <= '\u065F' || c == '\u0670'; }
        static int LamAlef(char c) { return c == '\u0622' ? 0xFEF5 : c == '\u0623' ? 0xFEF7 : c == '\u0625' ? 0xFEF9 : c == '\u0627' ? 0xFEFB : 0; }
        static bool Ltr(char c) { return c < 128 && char.IsLetterOrDigit(c); }

        public static string Fix(string str)
        {
            if (string.IsNullOrEmpty(str)) return str;
            var shaped = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                int kind = Kind(c);
                if (kind == 0 || c == '\u0640') { shaped.Append(c); continue; }
                int p = i - 1; while (p >= 0 && IsMark(str[p])) p--;
                int n = i + 1; while (n < str.Length && IsMark(str[n])) n++;
                bool before = kind > 1 && p >= 0 && Kind(str[p]) == 4;
                if (c == '\u0644' && n == i + 1 && n < str.Length && LamAlef(str[n]) != 0)
                {
                    shaped.Append((char)(LamAlef(str[n]) + (before ? 1 : 0)));
                    i = n;
                    continue;
                }
                bool after = kind == 4 && n < str.Length && Kind(str[n]) > 1;
                int form = before && after ? 3 : after ? 2 : before ? 1 : 0;
                shaped.Append((char)(s_Base[c] + form));
            }
            // Reverse by clusters (a letter and its marks), then put Latin and digit runs back in reading order.
            var clusters = new List<string>();
            for (int i = 0; i < shaped.Length; i++)
            {
                int j = i + 1; while (j < shaped.Length && IsMark(shaped[j])) j++;
                clusters.Add(shaped.ToString(i, j - i)); i = j - 1;
            }
            clusters.Reverse();
            for (int i = 0; i < clusters.Count; i++)
            {
                if (!Ltr(clusters[i][0])) continue;
                int j = i; while (j + 1 < clusters.Count && Ltr(clusters[j + 1][0])) j++;
                clusters.Reverse(i, j - i + 1); i = j;
            }
            return string.Concat(clusters);
        }
    }
}
