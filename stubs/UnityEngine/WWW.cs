// Stand-in for the Unity engine (UnityEngine): WWW downloads. Local files are read directly; an http(s) address
// https://host/<bucket>/<key> is read from the S3 stand-in's store, persistentDataPath/s3/<bucket>/<key>.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        /// <summary>
        /// The whole read happens in the constructor, so the request is done at once and yielding
        /// it never waits; Unity's WWW downloads in the background.
        /// </summary>
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            string path = LocalPath(url);
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "404 Not Found";
        }

        static string LocalPath(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            if (uri.IsFile) return uri.LocalPath;
            if (uri.Scheme != "http" && uri.Scheme != "https") return null;
            string[] parts = uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            if (parts.Length < 2) return null;
            return Path.Combine(Application.persistentDataPath, "s3", parts[0], Path.Combine(parts.Skip(1).ToArray()));
        }

        public void Dispose() { }
    }
}
