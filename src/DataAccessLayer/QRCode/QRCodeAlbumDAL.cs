using PrivoRo.Models.Common;
using PrivoRo.Models.QRCode;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer
{
    /// <summary>
    /// Albums (a lookup list), the users' favourite albums, and the NFC song cards with the album each one is linked to.
    /// </summary>
    public class QRCodeAlbumDAL
    {
        private const string AlbumColumns = "SELECT a.AlbumId, a.AlbumCode, a.HashKey, a.AlbumTitle, a.ArtistName FROM Album a ";

        public QRCodeAlbumDAL()
        {
        }

        public CommonServiceResponse<AlbumViewModel> GetAlbumDetail(string AlbumCode)
        {
            return DbHelper.Found(DbHelper.Single<AlbumViewModel>(AlbumColumns + "WHERE a.AlbumCode = @p0", AlbumCode), "Album not found.");
        }

        /// <summary>The album of that hash key, or of the song card link that carries it.</summary>
        public CommonServiceResponse<AlbumViewModel> GetAlbumDetail_HashKey(string HashKey)
        {
            return DbHelper.Found(DbHelper.Single<AlbumViewModel>(AlbumColumns
                + "WHERE a.HashKey = @p0 OR a.AlbumId IN (SELECT AlbumId FROM NFCAlbumLink WHERE LinkHashKey = @p0) LIMIT 1", HashKey), "Album not found.");
        }

        /// <summary>Every album, each marked whether it is among the user's favourites.</summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetAlbumList(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<AlbumViewModel>("SELECT a.AlbumId, a.AlbumCode, a.HashKey, a.AlbumTitle, a.ArtistName, "
                + "EXISTS (SELECT 1 FROM FavoriteAlbum f WHERE f.AlbumId = a.AlbumId AND f.UserId = @p0) AS IsFavorite FROM Album a ORDER BY a.AlbumId", UserId));
        }

        /// <summary>The user's favourite albums, the latest added first.</summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetFavoriteAlbumList(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<AlbumViewModel>("SELECT a.AlbumId, a.AlbumCode, a.HashKey, a.AlbumTitle, a.ArtistName, 1 AS IsFavorite "
                + "FROM FavoriteAlbum f JOIN Album a ON a.AlbumId = f.AlbumId WHERE f.UserId = @p0 ORDER BY f.CreatedOn DESC, f.rowid DESC", UserId));
        }

        /// <summary>Adds album ModuleId, or the album of AlbumCode when ModuleId is 0, to the favourites and returns it.</summary>
        public CommonServiceResponse<AlbumViewModel> AddAlbumToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            AlbumViewModel _Album = _Request.ModuleId != 0
                ? DbHelper.Single<AlbumViewModel>(AlbumColumns + "WHERE a.AlbumId = @p0", _Request.ModuleId)
                : DbHelper.Single<AlbumViewModel>(AlbumColumns + "WHERE a.AlbumCode = @p0", _Request.AlbumCode);
            if (_Album == null)
            {
                return DbHelper.Refused<AlbumViewModel>("Album not found.");
            }
            DbHelper.Execute("INSERT OR IGNORE INTO FavoriteAlbum (UserId, AlbumId, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3)",
                UserId, _Album.AlbumId, IPAddress, DbHelper.Now());
            _Album.IsFavorite = true;
            return DbHelper.Success(_Album);
        }

        public CommonServiceResponse<bool> RemoveAlbumFromFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM FavoriteAlbum WHERE UserId = @p0 AND AlbumId = @p1", UserId, _Request.ModuleId),
                "Album is not in the favorite list.");
        }

        /// <summary>Stores the card's chip UID; Result_value is the card's id, the same one when the UID is stored already.</summary>
        public CommonServiceResponse<long> SaveSongCardUID(string NFCID)
        {
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO SongCard (NFCUID, CreatedOn) VALUES (@p0, @p1) "
                + "ON CONFLICT (NFCUID) DO UPDATE SET NFCUID = excluded.NFCUID RETURNING SongCardId", NFCID, DbHelper.Now()));
        }

        /// <summary>The albums that no song card is linked to yet.</summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetAlbumList_ToWriteNFC()
        {
            return DbHelper.Success(DbHelper.Query<AlbumViewModel>(AlbumColumns + "WHERE a.AlbumId NOT IN (SELECT AlbumId FROM NFCAlbumLink) ORDER BY a.AlbumId"));
        }

        /// <summary>
        /// Links the stored card to the album (a card holds one album, so a new link replaces the card's old one);
        /// Result_value is the link's id.
        /// </summary>
        public CommonServiceResponse<long> SaveNFCAlbumLinkDetail(string NFCUID, long AlbumId, string LinkHashKey)
        {
            long _LinkId = DbHelper.Scalar<long>("INSERT INTO NFCAlbumLink (SongCardId, AlbumId, LinkHashKey, CreatedOn) "
                + "SELECT c.SongCardId, a.AlbumId, @p2, @p3 FROM SongCard c, Album a WHERE c.NFCUID = @p0 AND a.AlbumId = @p1 "
                + "ON CONFLICT (SongCardId) DO UPDATE SET AlbumId = excluded.AlbumId, LinkHashKey = excluded.LinkHashKey, CreatedOn = excluded.CreatedOn "
                + "RETURNING NFCAlbumLinkId", NFCUID, AlbumId, LinkHashKey, DbHelper.Now());
            return _LinkId > 0 ? DbHelper.Success(_LinkId) : DbHelper.Refused<long>("Song card or album not found.");
        }
    }
}
