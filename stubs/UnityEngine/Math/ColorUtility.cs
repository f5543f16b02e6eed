// Stand-in for UnityEngine.ColorUtility (Unity engine math), written from the project's calls.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only parsing is present in this stub. Unity's ColorUtility also offers ToHtmlStringRGB and
    /// ToHtmlStringRGBA, which are absent here.
    /// </summary>
    public static class ColorUtility
    {
        static readonly Dictionary<string, uint> Named = new Dictionary<string, uint>
        {
            { "red", 0xFF0000FF }, { "cyan", 0x00FFFFFF }, { "blue", 0x0000FFFF }, { "darkblue", 0x0000A0FF },
            { "lightblue", 0xADD8E6FF }, { "purple", 0x800080FF }, { "yellow", 0xFFFF00FF }, { "lime", 0x00FF00FF },
            { "fuchsia", 0xFF00FFFF }, { "white", 0xFFFFFFFF }, { "silver", 0xC0C0C0FF }, { "grey", 0x808080FF },
            { "black", 0x000000FF }, { "orange", 0xFFA500FF }, { "brown", 0xA52A2AFF }, { "maroon", 0x800000FF },
            { "green", 0x008000FF }, { "olive", 0x808000FF }, { "navy", 0x000080FF }, { "teal", 0x008080FF },
            { "aqua", 0x00FFFFFF }, { "magenta", 0xFF00FFFF },
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (string.IsNullOrEmpty(htmlString)) return false;
            uint rgba;
            if (htmlString[0] != '#')
            {
                if (!Named.TryGetValue(htmlString.ToLowerInvariant(), out rgba)) return false;
            }
            else
            {
                string hex = htmlString.Substring(1);
                if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) return false;
                switch (hex.Length)
                {
                    case 3: rgba = Expand(v << 4 | 0xF); break;
                    case 4: rgba = Expand(v); break;
                    case 6: rgba = v << 8 | 0xFF; break;
                    case 8: rgba = v; break;
                    default: return false;
                }
            }
            color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            return true;
        }

        static uint Expand(uint rgba4)
        {
            uint result = 0;
            for (int i = 3; i >= 0; i--)
            {
                uint n = (rgba4 >> (i * 4)) & 0xF;
                result = result << 8 | n << 4 | n;
            }
            return result;
        }
    }
}
