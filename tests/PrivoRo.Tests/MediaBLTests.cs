/*
 * Tests the media layer: raw uploads written to disk and answered as URLs, replacing a module's
 * single media, adding gallery media, and deleting media by their owner. Files are written under a
 * "media" folder relative to the working directory. The tests read them back by removing
 * MediaBaseURL from each URL and combining the rest with that folder. A band's image list, read
 * through BandBL, checks what each media call stored or removed.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Media;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class MediaBLTests
    {
        /// <summary>
        /// Expected start of every returned media URL; the rest is the file's path under the media
        /// folder.
        /// </summary>
        private const string MediaBaseURL = "http://localhost/media/";
        private readonly MediaBL _MediaBL = new MediaBL();

        private static long NewBand(long UserId)
        {
            return new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = "Pictured" }, UserId, "ip").Result_value;
        }

        private static UploadMediaRequest Upload(long BandId, params byte[] Contents)
        {
            // Builds a band media request whose params bytes become the file contents. An empty
            // byte array is what the failing upload in the first test sends.
            return new UploadMediaRequest() { FileContents = Contents, Module = CMModules.Band, ModuleId = BandId, TypeOfMedia = 1 };
        }

        private static long[] BandImages(long BandId)
        {
            // Reads the band's media ids in list order with user 0, so no caller is needed to read
            // the list.
            return new BandBL().GetBandImagesList(new CommonPagingFilterRequest<ModuleIdRequestModel>() { PageIndex = 1, Filter = new ModuleIdRequestModel() { ModuleId = BandId } }, 0)
                .Result_value.SearchResult.Select(m => m.MediaId).ToArray();
        }

        [Fact]
        public void AnUploadIsStoredUnderMediaStorePathAndAnsweredAtMediaBaseURLPlusItsKey()
        {
            // ModuleId 0 is fine for a plain upload, which needs no existing band.
            UploadMediaResult _Result = _MediaBL.UploadMedia(Upload(0, 1, 2, 3), TestData.NewUserId());

            Assert.True(_Result.Result);
            string[] _URLs = { _Result.MediaURL, _Result.MediaURL_S, _Result.MediaURL_T };
            // The full, S and T URLs must be three different files, each holding the same three
            // bytes.
            Assert.Equal(3, _URLs.Distinct().Count());
            Assert.All(_URLs, u => Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine("media", u.Substring(MediaBaseURL.Length)))));
            // An upload with no bytes and user 0 gives a false Result.
            Assert.False(_MediaBL.UploadMedia(Upload(0), 0).Result);
        }

        [Fact]
        public void TheSingleMediaOfAModuleIsReplacedAndGalleryMediaAddUp()
        {
            long _UserId = TestData.NewUserId();
            long _BandId = NewBand(_UserId);

            MediaViewModel _First = _MediaBL.UpdateSingleMediaType(Upload(_BandId, 1), _UserId).Result_value;
            // A second single-media upload replaces the first. The band lists only the new id, its
            // file holds the new byte, and its URL differs from the first.
            MediaViewModel _Second = _MediaBL.UpdateSingleMediaType(Upload(_BandId, 2), _UserId).Result_value;
            Assert.Equal(new[] { _Second.MediaId }, BandImages(_BandId));
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(Path.Combine("media", _Second.MediaURL_T.Substring(MediaBaseURL.Length))));
            Assert.NotEqual(_First.MediaURL, _Second.MediaURL);
            // Another user uploading to the same band is refused with the ownership error.
            Assert.Equal("The media of this module is not yours.", _MediaBL.UpdateSingleMediaType(Upload(_BandId, 3), TestData.NewUserId()).Error_value.ErrorText);

            // A gallery upload keeps the given IP address on the row and is listed after the
            // single media, so the band holds both.
            MediaViewModel _Gallery = _MediaBL.UpdateMultipleMediaType(Upload(_BandId, 4), _UserId, "10.0.0.7").Result_value;
            Assert.Equal((CMModules.Band, _BandId), (_Gallery.Module, _Gallery.ModuleId));
            Assert.Equal("10.0.0.7", DbHelper.Scalar<string>("SELECT IPAddress FROM Media WHERE MediaId = @p0", _Gallery.MediaId));
            Assert.Equal(new[] { _Second.MediaId, _Gallery.MediaId }, BandImages(_BandId));
            // Gallery uploads need a module, so ModuleId 0 is rejected.
            Assert.Equal("ModuleId can not be blank.", _MediaBL.UpdateMultipleMediaType(Upload(0, 5), _UserId, "ip").Error_value.ErrorText);

            long _Unstored = NewBand(_UserId);
            // A file placed at the path of the band's folder prevents that folder from being
            // created. Both upload kinds therefore fail, and no media row is left for the band.
            File.WriteAllText(Path.Combine("media", "Band", _Unstored.ToString()), "a file where the band's folder would be");
            Assert.Equal("Media could not be uploaded.", _MediaBL.UpdateSingleMediaType(Upload(_Unstored, 6), _UserId).Error_value.ErrorText);
            Assert.Equal(0, _MediaBL.UpdateMultipleMediaType(Upload(_Unstored, 7), _UserId, "ip").Result);
            Assert.Empty(BandImages(_Unstored));
        }

        [Fact]
        public void TheCallersOwnMediaAreDeletedOneOrSeveral()
        {
            long _UserId = TestData.NewUserId();
            long _BandId = NewBand(_UserId);
            long[] _Ids = Enumerable.Range(1, 3).Select(i => _MediaBL.UpdateMultipleMediaType(Upload(_BandId, (byte)i), _UserId, "ip").Result_value.MediaId).ToArray();

            // Deletion by a user who does not own the media returns 0, and the media stays until
            // its owner deletes it.
            Assert.Equal(0, _MediaBL.DeleteMediaDetail(new ModuleIdRequestModel() { ModuleId = _Ids[0] }, TestData.NewUserId()).Result);
            Assert.Equal(1, _MediaBL.DeleteMediaDetail(new ModuleIdRequestModel() { ModuleId = _Ids[0] }, _UserId).Result);
            // The list overload deletes the remaining two media in one call.
            Assert.Equal(1, _MediaBL.DeleteMediaDetail(_Ids.Skip(1).Select(i => new ModuleIdRequestModel() { ModuleId = i }).ToList(), _UserId).Result);
            Assert.Empty(BandImages(_BandId));
            // An empty list and a list holding an id of 0 give different errors.
            Assert.Equal("Media not found.", _MediaBL.DeleteMediaDetail(new List<ModuleIdRequestModel>(), _UserId).Error_value.ErrorText);
            Assert.Equal("Media id can not be blank.", _MediaBL.DeleteMediaDetail(new List<ModuleIdRequestModel>() { new ModuleIdRequestModel() }, _UserId).Error_value.ErrorText);
        }
    }
}
