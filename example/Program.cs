/*
 * Uploads a local file in 64 KB chunks through FileTransfer2Api, commits it to the addresses given
 * after the fourth argument, then prints the caller's sent files. Each chunk call returns the
 * transfer id and byte count, and these become the id and offset of the next call. The first call
 * passes a null id.
 */
using System;
using System.IO;
using System.Linq;
using VALTARIO.ApiClient;

namespace Example
{
    /// <summary>
    /// Uploads FILE in chunks, sends it to the RECIPIENT addresses and prints the sent files:
    /// dotnet run --project example -- URL USER PASSWORD FILE RECIPIENT...
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var api = new FileTransfer2Api())
            using (var file = File.OpenRead(args[3]))
            {
                api.Authenticate(args[0], args[1], args[2], true);
                string fileName = Path.GetFileName(args[3]);
                string transferId = null;
                int offset = 0;
                // Example: a 150,000-byte file is read as 65,536, 65,536 and 18,928 bytes. The
                // count passed as read, not the buffer length, is what keeps stale buffer bytes
                // out of the last chunk.
                var chunk = new byte[64 * 1024];
                int read;
                while ((read = file.Read(chunk, 0, chunk.Length)) > 0)
                {
                    var uploaded = api.ChunkedUpload(transferId, offset, chunk, read, fileName);
                    transferId = uploaded.transferId;
                    // The offset comes from the server's byte count rather than a local sum, for
                    // example 65,536 after the first chunk above.
                    offset = (int)uploaded.bytes;
                }
                api.CommitChunkedUpload(transferId, fileName, args.Skip(4).ToList(), null, "Sent by the example.");
                foreach (var sent in api.SentFiles())
                {
                    Console.WriteLine("{0}  {1} bytes  to {2}  expires {3:d}", sent.fileName, sent.bytes,
                        string.Join(", ", sent.emailRecipients), sent.expireDate);
                }
            }
        }
    }
}
