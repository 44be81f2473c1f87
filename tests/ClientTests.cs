/*
 * Checks two behaviours that need no running service. The BsonObjectId constructor is reached
 * through the api extern alias and must accept only a 12-byte array. SetOption must refuse an
 * option name it does not recognise.
 */
extern alias api;

using System;
using VALTARIO.ApiClient;
using Xunit;
using BsonObjectId = api::Newtonsoft.Json.Bson.BsonObjectId;

namespace VALTARIO.ApiClient.Tests
{
    /// <summary>
    /// Tests of the library that need no service.
    /// </summary>
    public class ClientTests
    {
        [Fact]
        public void BsonObjectIdTakesTwelveBytesOnly()
        {
            var ex = Assert.Throws<ArgumentNullException>(() => new BsonObjectId(null));
            Assert.Equal("value", ex.ParamName);
            Assert.Throws<ArgumentException>(() => new BsonObjectId(new byte[11]));
            Assert.Throws<ArgumentException>(() => new BsonObjectId(new byte[13]));
            var bytes = new byte[12];
            // Assert.Same expects the constructor to keep the caller's own array.
            Assert.Same(bytes, new BsonObjectId(bytes).Value);
        }

        [Fact]
        public void SetOptionRefusesAnUnknownName()
        {
            var client = new FileTransfer2Api();
            // The capitalised "ImpersonateUser" is refused, while TransferTests sets
            // "impersonateUser" successfully.
            Assert.Equal("Invalid Option", Assert.Throws<Exception>(() => client.SetOption("ImpersonateUser", "x")).Message);
        }
    }
}
