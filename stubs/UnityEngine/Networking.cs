// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest, written from what src/ calls. Only local files
// (plain paths and file:// URLs) are read; the request completes inside SendWebRequest. A file that cannot be
// read leaves an error and an empty download, as the engine does.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data { get { return bytes; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandler() };
        }

        // src/ does not use the returned operation, so nothing is returned.
        public void SendWebRequest()
        {
            try
            {
                downloadHandler.bytes = File.ReadAllBytes(LocalPath(url));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                error = "Cannot connect to destination host";
            }
            isDone = true;
        }

        // The engine frees the request's native buffers here; the stand-in holds none.
        public void Dispose() { }

        // "file:///C:/x" -> "C:/x"; "file:///home/x" and "file:////home/x" -> "/home/x".
        static string LocalPath(string uri)
        {
            if (!uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return uri;
            string path = Uri.UnescapeDataString(uri.Substring(7));
            string trimmed = path.TrimStart('/');
            if (trimmed.Length >= 2 && trimmed[1] == ':') return trimmed;
            return "/" + trimmed;
        }
    }
}
