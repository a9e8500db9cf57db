/*
 * Gives controller actions a test HttpContextBase. Files and Request.Files share one list that the
 * test fills, Server.MapPath joins paths onto a root folder, and the response keeps only a status
 * code. UploadedFile supplies posted files that write their bytes to whatever path the action
 * passes to SaveAs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Web;

namespace MiveRex.Tests
{
    /// <summary>
    /// A request carrying uploaded files, for the actions that read Request.Files and
    /// Server.MapPath; "~/" maps to the given folder. The response keeps only its status code.
    /// </summary>
    public class UploadContext : HttpContextBase
    {
        private readonly UploadRequest request = new UploadRequest();
        private readonly StatusResponse response = new StatusResponse();
        private readonly FolderServer server;

        public UploadContext(string root)
        {
            server = new FolderServer { Root = root };
        }

        /// <summary>
        /// Adding UploadedFile objects to this list makes them appear through Request.Files,
        /// because both read the same list.
        /// </summary>
        public List<HttpPostedFileBase> Files { get { return request.Uploads.Files; } }
        public override HttpRequestBase Request { get { return request; } }
        public override HttpServerUtilityBase Server { get { return server; } }
        public override HttpResponseBase Response { get { return response; } }
        public override IPrincipal User { get; set; }
        public override IDictionary Items { get; } = new Hashtable();

        private class StatusResponse : HttpResponseBase
        {
            /// <summary>
            /// Members not overridden here keep the HttpResponseBase default, which throws
            /// NotImplementedException.
            /// </summary>
            public override int StatusCode { get; set; }
        }

        private class UploadRequest : HttpRequestBase
        {
            public readonly UploadFiles Uploads = new UploadFiles();
            public override HttpFileCollectionBase Files { get { return Uploads; } }
        }

        private class UploadFiles : HttpFileCollectionBase
        {
            public readonly List<HttpPostedFileBase> Files = new List<HttpPostedFileBase>();
            public override int Count { get { return Files.Count; } }
            public override HttpPostedFileBase this[int index] { get { return Files[index]; } }
        }

        private class FolderServer : HttpServerUtilityBase
        {
            public string Root;
            /// <summary>
            /// The leading "~" and "/" are trimmed because Path.Combine would otherwise treat "/x"
            /// as rooted and drop Root. For example, "~/Uploads/a.jpg" with root C:\Temp gives
            /// C:\Temp\Uploads/a.jpg.
            /// </summary>
            public override string MapPath(string path) { return Path.Combine(Root, path.TrimStart('~', '/')); }
        }
    }

    public class UploadedFile : HttpPostedFileBase
    {
        private readonly string fileName;
        private readonly byte[] content;

        public UploadedFile(string fileName, byte[] content)
        {
            this.fileName = fileName;
            this.content = content;
        }

        public override string FileName { get { return fileName; } }
        public override int ContentLength { get { return content.Length; } }
        /// <summary>
        /// Writes all the bytes and replaces any existing file. FileName is returned exactly as it
        /// was given.
        /// </summary>
        public override void SaveAs(string filename) { File.WriteAllBytes(filename, content); }
    }
}
