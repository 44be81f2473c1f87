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
            // The name holds &, # and +, which carry meaning in URLs, so the create, retrieve and
            // list round trip checks that they arrive unchanged.
            var created = ada.AddNewMTDriveFolder("Q&A #1+2");
            Assert.Equal("Q&A #1+2", created.folderName);
            var owner = Assert.Single(created.users);
            Assert.Equal("owner", owner.accessRole);
            Assert.Equal("Q&A #1+2", ada.RetrieveMTDriveFolder("Q&A #1+2", "ada@example.com").folderName);
            Assert.Contains(ada.RetrieveFolders(), f => f.folderName == "Q&A #1+2");
        }

        [Fact]
        public void SharedFolderIsSeenByItsMembersForTheirRole()
        {
            var ada = _standIn.As("ada");
            ada.AddNewMTDriveFolder("team");
            // Recipients go as one comma-separated string, and on this first grant neither address
            // already has access, so existingUsers is empty.
            var added = ada.AddUserAccess("team", "editor", "bo@example.com,cy@example.com", "Tea & cake");
            Assert.Empty(added.existingUsers);
            Assert.Equal("Tea & cake", added.message);
            var again = ada.AddUserAccess("team", "viewer", "bo@example.com,dee@example.org", null);
            Assert.Equal(new[] { "bo@example.com" }, again.existingUsers);

            var users = ada.RetrieveMTDriveFolder("team", "ada@example.com").users;
            // One owner, two editors and one viewer: bo keeps his editor role and only dee is
            // added as viewer, so a user who already has access is not added again under the new
            // role.
            Assert.Equal(new[] { "owner", "editor", "editor", "viewer" }, users.Select(u => u.accessRole));
            var bo = _standIn.As("bo");
            Assert.Contains(bo.RetrieveSharedFolders("editor"), f => f.folderName == "team");
            // RetrieveSharedFolders filters by role, so "team" shows under editor but not under
            // viewer.
            Assert.DoesNotContain(bo.RetrieveSharedFolders("viewer"), f => f.folderName == "team");
        }

        [Fact]
        public void FileInAFolderIsListedAndDownloadedByAMember()
        {
            var ada = _standIn.As("ada");
            ada.AddNewMTDriveFolder("R&D docs");
            ada.AddUserAccess("R&D docs", "viewer", "bo@example.com", null);
            string transferId = StandIn.Upload(ada, "upload.txt", "minutes");
            // The last argument is the same owner address that RetrieveMTDriveFolder and
            // RetrieveMTDriveFiles take, and the committed file takes the new name given here.
            ada.CommitMtDriveUpload(transferId, "minutes.txt", "R&D docs", "ada@example.com");

            var bo = _standIn.As("bo");
            var file = Assert.Single(bo.RetrieveMTDriveFiles("R&D docs", "ada@example.com"));
            Assert.Equal("minutes.txt", file.fileName);
            Assert.Equal("ada@example.com", file.uploadedBy);
            // The viewer downloads with the transferId that the upload returned.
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

            // A null ErrorCode marks success, and removal names the role as well as the member
            // address.
            Assert.Null(ada.RemoveUserAccess("private", "ada@example.com", "viewer", "bo@example.com").ErrorCode);
            // StandIn.Status returns the status of the WebException, so after removal bo's lookup
            // ends in 403 Forbidden.
            Assert.Equal(HttpStatusCode.Forbidden, StandIn.Status(() => bo.RetrieveMTDriveFolder("private", "ada@example.com")));
            // A second removal of the same access comes back as ErrorCode AccessNotFound instead
            // of an exception.
            Assert.Equal("AccessNotFound", ada.RemoveUserAccess("private", "ada@example.com", "viewer", "bo@example.com").ErrorCode);
            ada.AddNewMTDriveFolder("A&B");
            // The + in the address checks that it survives the request and is not taken as a
            // space, so removal finds it and leaves only the owner.
            ada.AddUserAccess("A&B", "viewer", "dee+team@example.org", null);
            Assert.Null(ada.RemoveUserAccess("A&B", "ada@example.com", "viewer", "dee+team@example.org").ErrorCode);
            Assert.Single(ada.RetrieveMTDriveFolder("A&B", "ada@example.com").users);
        }
    }
}
