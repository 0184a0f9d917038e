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
}
