using PrivoRo.Models.Common;

namespace PrivoRo.Models.Media
{
    public class MediaViewModel
    {
        public long MediaId { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public int TypeOfMedia { get; set; }
        public string MediaURL { get; set; }
        public string MediaURL_S { get; set; }
        public string MediaURL_T { get; set; }
    }

    public class UploadMediaResult
    {
        public bool Result { get; set; }
        public string MediaURL { get; set; }
        public string MediaURL_S { get; set; }
        public string MediaURL_T { get; set; }
    }

    /// <summary>The file to store and, once stored, its URLs; Module and ModuleId name what it belongs to.</summary>
    public class UploadMediaRequest
    {
        public byte[] FileContents { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public int TypeOfMedia { get; set; }
        public string MediaURL { get; set; }
        public string MediaURL_S { get; set; }
        public string MediaURL_T { get; set; }
    }

    /// <summary>A media row that was replaced, whose files are no longer used.</summary>
    public class DeleteMediaRequest
    {
        public long MediaId { get; set; }
        public string MediaURL { get; set; }
        public string MediaURL_S { get; set; }
        public string MediaURL_T { get; set; }
    }

    /// <summary>A SoundCloud track linked to the row ModuleId of a module.</summary>
    public class SoundCloudTrackViewModel
    {
        public long TrackId { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string SoundCloudTrackId { get; set; }
    }

    public class UpdateSoundCloudTrackViewModel
    {
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string SoundCloudTrackId { get; set; }
    }

    /// <summary>A YouTube video linked to the row ModuleId of a module.</summary>
    public class YouTubeVideoViewModel
    {
        public long VideoId { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string YouTubeVideoId { get; set; }
    }

    public class UpdateYouTubeVideoViewModel
    {
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string YouTubeVideoId { get; set; }
    }
}
