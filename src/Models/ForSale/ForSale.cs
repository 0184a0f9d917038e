/*
 * Data shapes for listings of items for sale. Categories nest their subcategories, and an item
 * refers by id to a category, a subcategory, a currency and one of the seller's addresses. The
 * add/update shape carries the editable fields and a description, while the listing and detail
 * shapes add the seller, the place and the creation time that are read back. A filter request
 * narrows the list by category, subcategories, nearness to a point and a price range.
 */
using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.ForSale
{
    public class ForSaleCategoryViewModel
    {
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Holds the subcategories of this category only; as a reference property it is null until
        /// something sets it.
        /// </summary>
        public List<ForSaleSubCategoryViewModel> SubCategories { get; set; }
    }

    public class ForSaleSubCategoryViewModel
    {
        public long SubCategoryId { get; set; }
        public string SubCategoryName { get; set; }
    }

    /// <summary>An item for sale; UserId is the seller and City the place of its location.</summary>
    public class EquipmentViewModel
    {
        public long EquipmentId { get; set; }
        public long UserId { get; set; }
        public long CategoryId { get; set; }
        public long SubCategoryId { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// The amount is in the currency named by CurrencyId, not in a fixed one.
        /// </summary>
        public float EquipmentPrice { get; set; }
        public long CurrencyId { get; set; }
        public long LocationId { get; set; }
        public string City { get; set; }
        public bool IsPublished { get; set; }
        public long CreatedOn { get; set; }
    }

    /// <summary>The seller and the place of an item.</summary>
    public class EquipmentOtherDetialViewModel
    {
        public long EquipmentId { get; set; }
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        public double Latitude { get; set; }
        public double Logitude { get; set; }
        public long CreatedOn { get; set; }
    }

    /// <summary>LocationId is one of the seller's addresses (UserLocation).</summary>
    public class AddUpdateEquipmentViewModel
    {
        public long EquipmentId { get; set; }
        public long CategoryId { get; set; }
        public long SubCategoryId { get; set; }
        public long LocationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public float EquipmentPrice { get; set; }
        public long CurrencyId { get; set; }
    }

    /// <summary>A UserLocation of (0, 0) and price amounts of 0 mean no such limit.</summary>
    public class EquipmentFilterRequest
    {
        public long CategoryId { get; set; }
        /// <summary>
        /// Several subcategory ids may be given at once, unlike the single SubCategoryId an item
        /// carries.
        /// </summary>
        public List<int> SubCategoryId { get; set; }
        public GeoLocation UserLocation { get; set; }
        public Money MinimumPrice { get; set; }
        public Money MaximumPrice { get; set; }
    }
}
