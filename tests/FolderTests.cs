using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace VALTARIO.ApiClient.Tests
{
    /// <summary>
    /// The drive folder jobs through FileTransfer2Api against the stand-in.
    /// </summary>
    public class FolderTests : IClassFixture<StandIn>
    {
        private readonly StandIn _standIn;

        public FolderTests(StandIn standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void CreatedFolderIsFoundByItsOwner()
        {
            var ada = _standIn.As("ada");
            var created = ada.AddNewMTDriveFolder("plans");
            var owner = Assert.Single(created.users);
            Assert.Equal("owner", owner.accessRole);
            Assert.Equal("plans", ada.RetrieveMTDriveFolder("plans", "ada@example.com").folderName);
            Assert.Contains(ada.RetrieveFolders(), f => f.folderName == "plans");
        }

        [Fact]
        public void SharedFolderIsSeenByItsMembersForTheirRole()
        {
            var ada = _standIn.As("ada");
            ada.AddNewMTDriveFolder("team");
            Assert.Empty(ada.AddUserAccess("team", "editor", "bo@example.com,cy@example.com", "welcome").existingUsers);
            var again = ada.AddUserAccess("team", "viewer", "bo@example.com,dee@example.org", null);
            Assert.Equal(new[] { "bo@example.com" }, again.existingUsers);

            var users = ada.RetrieveMTDriveFolder("team", "ada@example.com").users;
            Assert.Equal(new[] { "owner", "editor", "editor", "viewer" }, users.Select(u => u.accessRole));
            var bo = _standIn.As("bo");
            Assert.Contains(bo.RetrieveSharedFolders("editor"), f => f.folderName == "team");
            Assert.DoesNotContain(bo.RetrieveSharedFolders("viewer"), f => f.folderName == "team");
        }

        [Fact]
        public void FileInAFolderIsListedAndDownloadedByAMember()
        {
            var ada = _standIn.As("ada");
            ada.AddNewMTDriveFolder("docs");
            ada.AddUserAccess("docs", "viewer", "bo@example.com", null);
            string transferId = StandIn.Upload(ada, "upload.txt", "minutes");
            ada.CommitMtDriveUpload(transferId, "minutes.txt", "docs", "ada@example.com");

            var bo = _standIn.As("bo");
            var file = Assert.Single(bo.RetrieveMTDriveFiles("docs", "ada@example.com"));
            Assert.Equal("minutes.txt", file.fileName);
            Assert.Equal("ada@example.com", file.uploadedBy);
            Assert.Equal("minutes", new StreamReader(bo.GetFile(transferId).fileContents).ReadToEnd());
        }

        [Fact]
        public void RemovedMemberLosesTheFolder()
        {
            var ada = _standIn.As("ada");
            var bo = _standIn.As("bo");
            ada.AddNewMTDriveFolder("private");
            ada.AddUserAccess("private", "viewer", "bo@example.com", null);
            Assert.Equal("private", bo.RetrieveMTDriveFolder("private", "ada@example.com").folderName);

            Assert.Null(ada.RemoveUserAccess("private", "ada@example.com", "viewer", "bo@example.com").ErrorCode);
            Assert.Equal(HttpStatusCode.Forbidden, StandIn.Status(() => bo.RetrieveMTDriveFolder("private", "ada@example.com")));
            Assert.Equal("AccessNotFound", ada.RemoveUserAccess("private", "ada@example.com", "viewer", "bo@example.com").ErrorCode);
        }
    }
}
