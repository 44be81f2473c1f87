using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using VALTARIO.ApiShared.Models;
using Xunit;

namespace VALTARIO.ApiClient.Tests
{
    /// <summary>
    /// The transfer jobs through FileTransfer2Api against the stand-in.
    /// </summary>
    public class TransferTests : IClassFixture<StandIn>
    {
        private readonly StandIn _standIn;

        public TransferTests(StandIn standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void UploadInTwoChunksReachesEmailAndStateGroupRecipients()
        {
            var ada = _standIn.As("ada");
            // The null transferId opens a new transfer, sent through the stream overload at offset
            // 0.
            var first = ada.ChunkedUpload(null, 0, new MemoryStream(Encoding.UTF8.GetBytes("hello ")), "greeting.txt", null);
            // This chunk reuses that id and starts at the bytes so far. "hello " is 6 bytes, and
            // the length 6 sends only "world!" of "world!?", giving 12 in all.
            var second = ada.ChunkedUpload(first.transferId, (int)first.bytes, Encoding.UTF8.GetBytes("world!?"), 6, "greeting.txt");
            Assert.Equal(12, second.bytes);
            // bo is named by email and "auditors" as a state group, and both bo and cy receive the
            // file, so cy reaches it through the group.
            ada.CommitChunkedUpload(first.transferId, "greeting.txt", new List<string> { "bo@example.com" }, new List<string> { "auditors" }, null);

            foreach (string recipient in new[] { "bo", "cy" })
            {
                var received = _standIn.As(recipient).ReceivedFiles().Single(f => f.transferId == first.transferId);
                Assert.Equal(12, received.bytes);
                Assert.Equal("Ada Lind", received.senderName);
                Assert.Equal("Sent", received.state.stateName);
            }
            var sent = ada.SentFiles().Single(f => f.transferId == first.transferId);
            Assert.Equal(new[] { "auditors" }, sent.stateGroupRecipients);
        }

        [Fact]
        public void ReportsShowTheMessageAndTheDownload()
        {
            var ada = _standIn.As("ada");
            var bo = _standIn.As("bo");
            string transferId = StandIn.Upload(ada, "plan.txt", "plan");
            // With a null email list the recipients come only from the auditors group, which the
            // sent report lists as bo and cy.
            ada.CommitChunkedUpload(transferId, "plan.txt", null, new List<string> { "auditors" }, "Read this");
            // downloadDate stays null until bo fetches the file.
            Assert.Null(bo.ReceivedFilesReport(transferId).downloadDate);

            // Fetching the file and closing the stream unread is enough to set downloadDate and
            // move bo's state to Downloaded.
            bo.GetFile(transferId).fileContents.Close();
            var received = bo.ReceivedFilesReport(transferId);
            Assert.Equal("Read this", received.recipMessage);
            Assert.NotNull(received.downloadDate);
            Assert.Equal("Downloaded", bo.ReceivedFiles().Single(f => f.transferId == transferId).state.stateName);
            var sent = ada.SentFilesReport(transferId);
            Assert.Equal(new[] { "bo@example.com", "cy@example.com" }, sent.recipients);
            // Only bo appears in downloadedBy because cy never fetched the file.
            Assert.Equal(new[] { "bo@example.com" }, sent.downloadedBy);
        }

        [Fact]
        public void GetFileGivesTheBytesAndTheMetadata()
        {
            var ada = _standIn.As("ada");
            // The accented name with a space must come back unchanged, and "curriculum" is 10
            // UTF-8 bytes, the expected size.
            string transferId = StandIn.Upload(ada, "résumé 1.txt", "curriculum");
            var file = ada.GetFile(transferId);
            Assert.Equal("curriculum", new StreamReader(file.fileContents).ReadToEnd());
            Assert.Equal("résumé 1.txt", file.fileMetadata.fileName);
            Assert.Equal(10, file.fileMetadata.bytes);
        }

        [Fact]
        public void GetFilesZipsOneEntryPerTransfer()
        {
            var ada = _standIn.As("ada");
            var ids = new List<string> { StandIn.Upload(ada, "a.txt", "first"), StandIn.Upload(ada, "b.txt", "second") };
            foreach (string transferId in ids)
            {
                // A null file name keeps the upload name, as the zip entries a.txt and b.txt show.
                ada.CommitChunkedUpload(transferId, null, new List<string> { "cy@example.com" }, null, null);
            }
            var zip = new MemoryStream();
            // The zip is copied into a MemoryStream for ZipArchive, and its entries follow the
            // order of ids.
            _standIn.As("cy").GetFiles(new DownloadFilesModel { transferIds = ids }).fileContents.CopyTo(zip);
            using (var archive = new ZipArchive(zip))
            {
                Assert.Equal(new[] { "a.txt", "b.txt" }, archive.Entries.Select(e => e.Name));
                Assert.Equal("second", new StreamReader(archive.Entries[1].Open()).ReadToEnd());
            }
        }

        [Fact]
        public void CommitMoverUploadWritesUnderTheMoverFolder()
        {
            var ada = _standIn.As("ada");
            string transferId = StandIn.Upload(ada, "upload.csv", "1,2,3");
            // The file lands at mover/inbox/report.csv under the fixture folder, named by the
            // commit rather than upload.csv.
            ada.CommitMoverUpload(transferId, "report.csv", "inbox");
            Assert.Equal("1,2,3", File.ReadAllText(Path.Combine(_standIn.Folder, "mover", "inbox", "report.csv")));
        }

        [Fact]
        public void ImpersonationActsAsTheOtherAccount()
        {
            // The constructor argument names the account to act as: ada's credentials sign in, but
            // the upload and commit count as bo's, so bo's SentFiles lists the transfer.
            var asBo = new FileTransfer2Api("bo@example.com");
            asBo.Authenticate(_standIn.Url, "ada@example.com", "ada-pass", true);
            string transferId = StandIn.Upload(asBo, "from-bo.txt", "bo");
            asBo.CommitChunkedUpload(transferId, "from-bo.txt", new List<string> { "cy@example.com" }, null, null);
            Assert.Contains(_standIn.As("bo").SentFiles(), f => f.transferId == transferId);

            var ada = _standIn.As("ada");
            Assert.DoesNotContain(ada.ReceivedFiles(), f => f.transferId == transferId);
            // Setting impersonateUser after sign-in turns ada's later calls into cy's view, where
            // bo's transfer appears.
            ada.SetOption("impersonateUser", "cy@example.com");
            Assert.Equal("bo@example.com", ada.ReceivedFiles().Single(f => f.transferId == transferId).senderEmail);
        }

        [Fact]
        public void FailuresEndInStatusCodes()
        {
            var wrong = new FileTransfer2Api();
            // Authenticate with ada's address and bo's password does not throw, and the failure
            // shows only at the first call as 401.
            wrong.Authenticate(_standIn.Url, "ada@example.com", "bo-pass", true);
            Assert.Equal(HttpStatusCode.Unauthorized, StandIn.Status(() => wrong.SentFiles()));
            // An unknown transfer id ends in 404.
            Assert.Equal(HttpStatusCode.NotFound, StandIn.Status(() => _standIn.As("ada").SentFilesReport("no-such-transfer")));
        }
    }
}
