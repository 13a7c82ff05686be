// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the URL helper of Unity's
// web class. No downloads are made.
using System.Net;

namespace UnityEngine
{
    public class WWW
    {
        private WWW()
        {
        }

        /// <summary>Escapes text for a URL: spaces become '+', other special characters %XX (UTF-8).</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s ?? string.Empty);
        }
    }
}
