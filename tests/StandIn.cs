using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JalvoVik;
using Xunit;

namespace VALTARIO.ApiClient.Tests
{
    /// <summary>
    /// Starts the JalvoVik stand-in in-process on a free 127.0.0.1 port, with the shipped
    /// accounts.json copied into a folder of its own, where the mover folder lands too.
    /// </summary>
    public class StandIn : IDisposable
    {
        public readonly string Url;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "jalvovik-" + Guid.NewGuid().ToString("N"));
        private readonly Service _service;

        public StandIn()
        {
            Directory.CreateDirectory(Folder);
            string accounts = Path.Combine(Folder, "accounts.json");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.json"), accounts);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/api/";
            probe.Stop();
            _service = new Service(Url, accounts);
            _service.Start();
            new Thread(_service.Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A client signed in as NAME@example.com with that account's password.
        /// </summary>
        public FileTransfer2Api As(string name)
        {
            var api = new FileTransfer2Api();
            api.Authenticate(Url, name + "@example.com", name + "-pass", true);
            return api;
        }

        /// <summary>
        /// Uploads the text in one chunk and returns the new transferId.
        /// </summary>
        public static string Upload(FileTransfer2Api api, string fileName, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            return api.ChunkedUpload(null, null, bytes, bytes.Length, fileName).transferId;
        }

        /// <summary>
        /// The status code of the WebException that the call ends in.
        /// </summary>
        public static HttpStatusCode Status(Action call)
        {
            var e = Record.Exception(call);
            return ((HttpWebResponse)Assert.IsType<WebException>(e).Response).StatusCode;
        }

        public void Dispose()
        {
            _service.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
