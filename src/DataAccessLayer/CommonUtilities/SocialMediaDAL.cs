/*
 * Stores and lists the SoundCloud track and YouTube video links that users attach to module rows,
 * with a parallel set of methods for each table. Adding appends rows. Updating first clears the
 * caller's rows for every module row named in the list, then inserts the list. Listing pages a
 * row's links, or all of the caller's links across modules, ten a page through DbHelper.Page. Each
 * insert and delete is its own DbHelper call, so a failure partway leaves the earlier statements
 * applied.
 */
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.CommonUtilities
{
    /// <summary>
    /// The SoundCloud tracks (table SoundCloudTrack) and YouTube videos (table YouTubeVideo) a user links to the row
    /// ModuleId of a module. Anyone sees the links of a row; an update replaces only the caller's own links.
    /// </summary>
    public class SocialMediaDAL
    {
        /// <summary>
        /// Both column lists end in a space so a WHERE clause can be appended directly; their
        /// columns map by name onto the view models' properties.
        /// </summary>
        private const string TrackColumns = "SELECT TrackId, Module, ModuleId, SoundCloudTrackId FROM SoundCloudTrack ";
        private const string VideoColumns = "SELECT VideoId, Module, ModuleId, YouTubeVideoId FROM YouTubeVideo ";
        private const string InsertTrack = "INSERT INTO SoundCloudTrack (UserId, Module, ModuleId, SoundCloudTrackId, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";
        private const string InsertVideo = "INSERT INTO YouTubeVideo (UserId, Module, ModuleId, YouTubeVideoId, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";

        public SocialMediaDAL()
        {
        }

        /// <summary>
        /// Appends each track as a separate insert, with no IP address, leaving existing links in
        /// place; an empty list stores nothing and still succeeds.
        /// </summary>
        public CommonServiceResponse<bool> AddSounCloudTrackList(List<SoundCloudTrackViewModel> _Request, long UserId)
        {
            foreach (SoundCloudTrackViewModel _Track in _Request)
            {
                DbHelper.Execute(InsertTrack, UserId, _Track.Module, _Track.ModuleId, _Track.SoundCloudTrackId, null, DbHelper.Now());
            }
            return DbHelper.Success(true);
        }

        /// <summary>For each module row in the list, the caller's tracks of that row become the list's tracks of it.</summary>
        public CommonServiceResponse<bool> UpdateSoundCloudTrackList(List<UpdateSoundCloudTrackViewModel> _Request, long UserId, string IPAddress)
        {
            // All deletes run before any insert. With two entries for module 1, row 5, tracks A
            // and B, a single mixed loop would delete A while handling B and keep only B; this
            // order keeps both. A repeated row's second delete removes nothing, and the caller's
            // rows not named in the list stay.
            foreach (UpdateSoundCloudTrackViewModel _Track in _Request)
            {
                DbHelper.Execute("DELETE FROM SoundCloudTrack WHERE UserId = @p0 AND Module = @p1 AND ModuleId = @p2", UserId, _Track.Module, _Track.ModuleId);
            }
            foreach (UpdateSoundCloudTrackViewModel _Track in _Request)
            {
                DbHelper.Execute(InsertTrack, UserId, _Track.Module, _Track.ModuleId, _Track.SoundCloudTrackId, IPAddress, DbHelper.Now());
            }
            return DbHelper.Success(true);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> GetModuleSoundCloudTrackList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // Filters on module and row only, so every user's links of the row appear, in TrackId
            // order; a PageIndex below 1 reads as page 1.
            return DbHelper.Success(DbHelper.Page<SoundCloudTrackViewModel>(TrackColumns + "WHERE Module = @p0 AND ModuleId = @p1 ORDER BY TrackId",
                _Request.PageIndex, _Request.Filter.Module, _Request.Filter.ModuleId));
        }

        /// <summary>
        /// Same as the track add: one insert per video, with no IP address.
        /// </summary>
        public CommonServiceResponse<bool> AddYouTubeVideoList(List<YouTubeVideoViewModel> _Request, long UserId)
        {
            foreach (YouTubeVideoViewModel _Video in _Request)
            {
                DbHelper.Execute(InsertVideo, UserId, _Video.Module, _Video.ModuleId, _Video.YouTubeVideoId, null, DbHelper.Now());
            }
            return DbHelper.Success(true);
        }

        /// <summary>For each module row in the list, the caller's videos of that row become the list's videos of it.</summary>
        public CommonServiceResponse<bool> UpdateYouTubeVideoList(List<UpdateYouTubeVideoViewModel> _Request, long UserId, string IPAddress)
        {
            // Deletes first for the same reason as the track update, so duplicate rows in the list
            // keep all of their videos.
            foreach (UpdateYouTubeVideoViewModel _Video in _Request)
            {
                DbHelper.Execute("DELETE FROM YouTubeVideo WHERE UserId = @p0 AND Module = @p1 AND ModuleId = @p2", UserId, _Video.Module, _Video.ModuleId);
            }
            foreach (UpdateYouTubeVideoViewModel _Video in _Request)
            {
                DbHelper.Execute(InsertVideo, UserId, _Video.Module, _Video.ModuleId, _Video.YouTubeVideoId, IPAddress, DbHelper.Now());
            }
            return DbHelper.Success(true);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> GetModuleYouTubeVideoList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<YouTubeVideoViewModel>(VideoColumns + "WHERE Module = @p0 AND ModuleId = @p1 ORDER BY VideoId",
                _Request.PageIndex, _Request.Filter.Module, _Request.Filter.ModuleId));
        }

        /// <summary>The caller's tracks of every module, to choose one to promote.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> GetAllSoundCloudTrackList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request, long UserId)
        {
            // Only the caller's links, across all modules, in TrackId order.
            return DbHelper.Success(DbHelper.Page<SoundCloudTrackViewModel>(TrackColumns + "WHERE UserId = @p0 ORDER BY TrackId", _Request.PageIndex, UserId));
        }

        /// <summary>The caller's videos of every module, to choose one to promote.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> GetAllTubeVideoList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<YouTubeVideoViewModel>(VideoColumns + "WHERE UserId = @p0 ORDER BY VideoId", _Request.PageIndex, UserId));
        }
    }
}
