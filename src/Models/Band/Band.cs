/*
 * Data shapes for bands: categories with their nested subcategories, a band's summary for lists
 * and its full detail, and two search inputs, one for subcategories within a category and one for
 * bands.
 */
using System.Collections.Generic;

namespace PrivoRo.Models.Band
{
    public class BandCategoryViewModel
    {
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Each entry carries its own CategoryId, so a subcategory can be read apart from this
        /// parent; nothing here sets the list, so it stays null until filled.
        /// </summary>
        public List<BandSubCategoryViewModel> SubCategoryList { get; set; }
    }

    public class BandSubCategoryViewModel
    {
        public long SubCategoryId { get; set; }
        public long CategoryId { get; set; }
        public string SubCategoryName { get; set; }
    }

    /// <summary>
    /// A band in a thumbnail list; MediaURL_T is the thumbnail of the band's first image.
    /// </summary>
    public class BandBasicDetailViewModel
    {
        public long BandId { get; set; }
        public long UserId { get; set; }
        public long CategoryId { get; set; }
        public string BandTitle { get; set; }
        public string MediaURL_T { get; set; }
    }

    /// <summary>
    /// Pairs a category with free search text, narrowing the subcategory search to that category.
    /// </summary>
    public class FilterSubCategoryList
    {
        public long CategoryId { get; set; }
        public string SearchData { get; set; }
    }

    public class BandFilterRequest
    {
        public string SearchString { get; set; }
    }

    public class BandDetailViewModel
    {
        public long BandId { get; set; }
        public long UserId { get; set; }
        public long CategoryId { get; set; }
        /// <summary>
        /// Beyond the summary's fields, the detail adds the subcategory, the description and the
        /// publish flag.
        /// </summary>
        public long SubCategoryId { get; set; }
        public string BandTitle { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A plain bool, so a detail left unset reads as unpublished (false).
        /// </summary>
        public bool IsPublished { get; set; }
    }
}
