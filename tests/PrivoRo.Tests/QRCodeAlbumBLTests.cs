/*
 * Exercises QRCodeAlbumBL: looking up albums by code or hash key, each user's favourite albums,
 * and NFC song cards linked to albums. Lookups and favourites use albums already in the database,
 * with ids 1 to 3 and fixed codes. The song card tests insert their own album through NewAlbumId,
 * so the list of albums still to write can be checked for a row that no other test touches.
 */
using PrivoRo.BusinessLayer;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Common;
using PrivoRo.Models.QRCode;
using System;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class QRCodeAlbumBLTests
    {
        private readonly QRCodeAlbumBL _QRCodeAlbumBL = new QRCodeAlbumBL();

        /// <summary>An album of this test alone; the lookup list has no job that adds one.</summary>
        private static long NewAlbumId()
        {
            string _Key = Guid.NewGuid().ToString("N");
            // The Guid serves as the hash key and, with a "T-" prefix, as the album code, so both
            // stay unique; RETURNING gives back the new AlbumId.
            return DbHelper.Scalar<long>("INSERT INTO Album (AlbumCode, HashKey, AlbumTitle, ArtistName) VALUES (@p0, @p1, 'Test Album', 'Test Band') RETURNING AlbumId",
                "T-" + _Key, _Key);
        }

        [Fact]
        public void AlbumIsFoundByItsQRCodeAndByItsHashKeyAndListed()
        {
            // The codes, title and hash key here are those of albums already in the database.
            Assert.Equal("Night Rehearsal", _QRCodeAlbumBL.GetAlbumDetail("PRA-0001").Result_value.AlbumTitle);
            Assert.Equal(2, _QRCodeAlbumBL.GetAlbumDetail_HashKey("29c459559677060c8238d00837a46294").Result_value.AlbumId);
            // For a user with no favourites, the album list marks album PRA-0003 as not a
            // favourite.
            Assert.Contains(_QRCodeAlbumBL.GetAlbumList(TestData.NewUserId()).Result_value, a => a.AlbumCode == "PRA-0003" && !a.IsFavorite);

            Assert.Equal("Album not found.", _QRCodeAlbumBL.GetAlbumDetail("PRA-none").Error_value.ErrorText);
            // An unknown hash key gives Result 0; this test checks the message text only for a
            // blank key.
            Assert.Equal(0, _QRCodeAlbumBL.GetAlbumDetail_HashKey("none").Result);
            // An empty code counts as blank, just as a null hash key does below.
            Assert.Equal(102, _QRCodeAlbumBL.GetAlbumDetail("").Error_value.ErrorCode);
            Assert.Equal("Album key can not be blank.", _QRCodeAlbumBL.GetAlbumDetail_HashKey(null).Error_value.ErrorText);
        }

        [Fact]
        public void FavoriteAlbumsAreAddedByIdOrByCodeListedAndRemoved()
        {
            long _UserId = TestData.NewUserId();

            Assert.True(_QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel() { ModuleId = 2 }, _UserId, "ip").Result_value.IsFavorite);
            // An AlbumCode alone is resolved to its album, here id 3.
            Assert.Equal(3, _QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel() { AlbumCode = "PRA-0003" }, _UserId, "ip").Result_value.AlbumId);
            // Adding an album that is already a favourite still succeeds; the single row left
            // after removing album 2 shows no second row was made.
            Assert.Equal(1, _QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel() { ModuleId = 3 }, _UserId, "ip").Result);

            // The favourite list puts the latest added first, while the album list below gives the
            // favourites as 2 then 3.
            Assert.Equal(new long[] { 3, 2 }, _QRCodeAlbumBL.GetFavoriteAlbumList(_UserId).Result_value.Select(a => a.AlbumId));
            Assert.Equal(new long[] { 2, 3 }, _QRCodeAlbumBL.GetAlbumList(_UserId).Result_value.Where(a => a.IsFavorite).Select(a => a.AlbumId));
            Assert.Equal(1, _QRCodeAlbumBL.RemoveAlbumFromFavoriteList(new ModuleIdRequestModel() { ModuleId = 2 }, _UserId, "ip").Result);
            Assert.Equal(3, _QRCodeAlbumBL.GetFavoriteAlbumList(_UserId).Result_value.Single().AlbumId);
        }

        [Fact]
        public void FavoritesNeedAKnownAlbumAndAreEachUsersOwn()
        {
            long _UserId = TestData.NewUserId();
            // The result is not checked; the call only gives this user one favourite.
            _QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel() { ModuleId = 1 }, _UserId, "ip");

            Assert.Equal("ModuleId can not be blank.", _QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel(), _UserId, "ip").Error_value.ErrorText);
            Assert.Equal("Album not found.", _QRCodeAlbumBL.AddAlbumToFavoriteList(new ModuleIdRequestModel() { AlbumCode = "PRA-none" }, _UserId, "ip").Error_value.ErrorText);
            // Removal is refused with code 102 when the request has only an AlbumCode and no
            // ModuleId.
            Assert.Equal(102, _QRCodeAlbumBL.RemoveAlbumFromFavoriteList(new ModuleIdRequestModel() { AlbumCode = "PRA-0001" }, _UserId, "ip").Error_value.ErrorCode);
            Assert.Equal(102, _QRCodeAlbumBL.RemoveAlbumFromFavoriteList(null, _UserId, "ip").Error_value.ErrorCode);

            long _OtherId = TestData.NewUserId();
            Assert.Empty(_QRCodeAlbumBL.GetFavoriteAlbumList(_OtherId).Result_value);
            // Another user cannot remove the first user's favourite, which stays in that user's
            // list.
            Assert.Equal("Album is not in the favorite list.", _QRCodeAlbumBL.RemoveAlbumFromFavoriteList(new ModuleIdRequestModel() { ModuleId = 1 }, _OtherId, "ip").Error_value.ErrorText);
            Assert.Single(_QRCodeAlbumBL.GetFavoriteAlbumList(_UserId).Result_value);
        }

        [Fact]
        public void SongCardIsStoredAndLinkedToAnAlbumStillToWrite()
        {
            long _AlbumId = NewAlbumId();
            // A unique NFC UID keeps this card apart from cards saved by other runs.
            string _NFCUID = Guid.NewGuid().ToString("N");

            long _CardId = _QRCodeAlbumBL.SaveSongCardUID(_NFCUID).Result_value;
            Assert.True(_CardId > 0);
            // Saving the same UID again returns the stored card's id instead of creating a new
            // one.
            Assert.Equal(_CardId, _QRCodeAlbumBL.SaveSongCardUID(_NFCUID).Result_value);
            // An album with no linked card is listed as still to write.
            Assert.Contains(_QRCodeAlbumBL.GetAlbumList_ToWriteNFC().Result_value, a => a.AlbumId == _AlbumId);

            long _LinkId = _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = _NFCUID, AlbumId = _AlbumId, LinkHashKey = "link-" + _NFCUID }).Result_value;
            Assert.True(_LinkId > 0);
            Assert.DoesNotContain(_QRCodeAlbumBL.GetAlbumList_ToWriteNFC().Result_value, a => a.AlbumId == _AlbumId);
            // The link's own hash key also finds the album through GetAlbumDetail_HashKey.
            Assert.Equal(_AlbumId, _QRCodeAlbumBL.GetAlbumDetail_HashKey("link-" + _NFCUID).Result_value.AlbumId);

            long _NextAlbumId = NewAlbumId();
            // Linking the same card to another album returns the same link id, so the link row is
            // updated in place, and the first album returns to the to-write list.
            Assert.Equal(_LinkId, _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = _NFCUID, AlbumId = _NextAlbumId, LinkHashKey = "k" }).Result_value);
            Assert.Contains(_QRCodeAlbumBL.GetAlbumList_ToWriteNFC().Result_value, a => a.AlbumId == _AlbumId);
        }

        [Fact]
        public void SongCardLinkNeedsAStoredCardAKnownAlbumAndAHashKey()
        {
            string _NFCUID = Guid.NewGuid().ToString("N");
            _QRCodeAlbumBL.SaveSongCardUID(_NFCUID);

            Assert.Equal("NFC ID can not be blank.", _QRCodeAlbumBL.SaveSongCardUID("").Error_value.ErrorText);
            Assert.Equal("NFC ID can not be blank.", _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { AlbumId = 1, LinkHashKey = "k" }).Error_value.ErrorText);
            Assert.Equal("Hash Key can not be blank.", _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = _NFCUID, AlbumId = 1 }).Error_value.ErrorText);
            Assert.Equal("Album Id can not be blank.", _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = _NFCUID, LinkHashKey = "k" }).Error_value.ErrorText);
            // A null model gives code 101, unlike the blank-field cases.
            Assert.Equal(101, _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(null).Error_value.ErrorCode);

            Assert.Equal("Song card or album not found.", _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = "unknown-" + _NFCUID, AlbumId = 1, LinkHashKey = "k" }).Error_value.ErrorText);
            // A stored card with an album id that matches nothing gives Result 0; the message is
            // not checked.
            Assert.Equal(0, _QRCodeAlbumBL.SaveNFCAlbumLinkDetail(new NFCAlbumLinkViewModel() { NFCUID = _NFCUID, AlbumId = int.MaxValue, LinkHashKey = "k" }).Result);
        }
    }
}
