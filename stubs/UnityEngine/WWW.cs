// Stand-in for the Unity engine's web request (UnityEngine.WWW). Nothing goes on the network: each
// request is handed to the host set in WWW.host (the game server stand-in), or fails; the reply
// counts as arrived from the next frame on, as a network reply would.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>Answers the requests that the game sends.</summary>
    public interface IWebHost
    {
        void Answer(WWW request);
    }


    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Where requests go; with none set every request fails as offline.</summary>
        public static IWebHost host;

        public readonly string url;
        public readonly byte[] postData;
        public readonly Dictionary<string, string> requestHeaders;
        public string error;
        public byte[] bytes = new byte[0];
        public AssetBundle assetBundle;
        readonly int frame = Time.frameCount;
        public bool isDone { get { return Time.frameCount > frame; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } set { bytes = Encoding.UTF8.GetBytes(value); } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url; this.postData = postData;
            requestHeaders = headers ?? new Dictionary<string, string>();
            if (host == null) error = "Cannot resolve destination host";
            else
            {
                try { host.Answer(this); }
                catch (Exception e) { error = "500 Internal Server Error: " + e.Message; }
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        /// <summary>Escapes as Unity does: UTF-8 percent codes, a space as '+'.</summary>
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*'()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }
        public void Dispose() { }
    }
}
