namespace PrivoRo.Models.QRCode
{
    /// <summary>
    /// An album, found by AlbumCode (the content of its QR code) or by HashKey; IsFavorite tells whether the user of
    /// the list has it among the favourites.
    /// </summary>
    public class AlbumViewModel
    {
        public long AlbumId { get; set; }
        public string AlbumCode { get; set; }
        public string HashKey { get; set; }
        public string AlbumTitle { get; set; }
        public string ArtistName { get; set; }
        public bool IsFavorite { get; set; }
    }

    public class NFCAlbumLinkViewModel
    {
        public string NFCUID { get; set; }
        public long AlbumId { get; set; }
        public string LinkHashKey { get; set; }
    }
}
