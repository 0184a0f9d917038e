using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using System;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Media
{
    /// <summary>The media of the modules (table Media): the URLs of the stored files, with the user who added them.</summary>
    public class MediaDAL
    {
        private const string MediaColumns = "SELECT MediaId, Module, ModuleId, TypeOfMedia, MediaURL, MediaURL_S, MediaURL_T FROM Media ";
        private const string SameKind = "WHERE Module = @p0 AND ModuleId = @p1 AND TypeOfMedia = @p2";

        public MediaDAL()
        {
        }

        /// <summary>
        /// Makes the media the one of its kind of the module: the caller's previous one is deleted and handed back in
        /// _DeleteMediaRequest. Refused when another user's media holds that place.
        /// </summary>
        public CommonServiceResponse<MediaViewModel> UpdateSingleMediaType(UploadMediaRequest _Request, long UserId, ref DeleteMediaRequest _DeleteMediaRequest)
        {
            if (DbHelper.Scalar<long>("SELECT COUNT(*) FROM Media " + SameKind + " AND UserId <> @p3", _Request.Module, _Request.ModuleId, _Request.TypeOfMedia, UserId) > 0)
            {
                return DbHelper.Refused<MediaViewModel>("The media of this module is not yours.");
            }
            DeleteMediaRequest _Previous = DbHelper.Single<DeleteMediaRequest>("SELECT MediaId, MediaURL, MediaURL_S, MediaURL_T FROM Media " + SameKind,
                _Request.Module, _Request.ModuleId, _Request.TypeOfMedia);
            if (_Previous != null)
            {
                DbHelper.Execute("DELETE FROM Media " + SameKind, _Request.Module, _Request.ModuleId, _Request.TypeOfMedia);
                _DeleteMediaRequest = _Previous;
            }
            return DbHelper.Success(AddMedia(_Request, UserId, null));
        }

        public CommonServiceResponse<MediaViewModel> UpdateMultipleMediaType(UploadMediaRequest _Request, long UserId, string IPAddress)
        {
            return DbHelper.Success(AddMedia(_Request, UserId, IPAddress));
        }

        /// <summary>Deletes the caller's media among the comma-separated ids; refused when there is none.</summary>
        public CommonServiceResponse<bool> DeleteMediaDetail(string MediaIds, long UserId)
        {
            List<object> _Values = new List<object>() { UserId };
            List<string> _Names = new List<string>();
            foreach (string _MediaId in MediaIds.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                _Names.Add("@p" + _Values.Count);
                _Values.Add(long.Parse(_MediaId));
            }
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM Media WHERE UserId = @p0 AND MediaId IN (" + string.Join(", ", _Names) + ")", _Values.ToArray()),
                "Media not found.");
        }

        private static MediaViewModel AddMedia(UploadMediaRequest _Request, long UserId, string IPAddress)
        {
            long _MediaId = DbHelper.Scalar<long>("INSERT INTO Media (UserId, Module, ModuleId, TypeOfMedia, MediaURL, MediaURL_S, MediaURL_T, IPAddress, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8) RETURNING MediaId",
                UserId, _Request.Module, _Request.ModuleId, _Request.TypeOfMedia, _Request.MediaURL, _Request.MediaURL_S, _Request.MediaURL_T, IPAddress, DbHelper.Now());
            return DbHelper.Single<MediaViewModel>(MediaColumns + "WHERE MediaId = @p0", _MediaId);
        }
    }
}
