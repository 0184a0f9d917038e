/*
 * Lists, creates and changes equipment offered for sale, along with the sale categories and each
 * user's favourites, all through DbHelper with values bound to @p0, @p1, ... in order. Queries
 * share EquipmentColumns, whose left join to UserLocation gives each item its city. Buyer views
 * keep published items only, while detail lookups also show the caller's own unpublished ones. The
 * filtered lists build their SQL and their value list together, so each placeholder's number is
 * the index its value takes in _Values. NearPlace appends its condition last and numbers from the
 * list as built so far.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.ForSale;
using System;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.ForSale
{
    /// <summary>
    /// Equipment for sale (table Equipment, UserId the seller). Buyers see published items only; the seller sees
    /// all of his own.
    /// </summary>
    public class ForSaleDAL
    {
        /// <summary>
        /// The LEFT JOIN keeps an item whose location row is missing, with City null. The trailing
        /// space lets WHERE or JOIN text follow directly.
        /// </summary>
        private const string EquipmentColumns = "SELECT e.EquipmentId, e.UserId, e.CategoryId, e.SubCategoryId, e.Title, e.EquipmentPrice, e.CurrencyId, e.LocationId, l.City, e.IsPublished, e.CreatedOn "
            + "FROM Equipment e LEFT JOIN UserLocation l ON l.LocationId = e.LocationId ";
        private const string Newest = " ORDER BY e.EquipmentId DESC";
        /// <summary>
        /// Search radius around the buyer's place, in kilometres.
        /// </summary>
        private const double NearbyKm = 50;
        /// <summary>
        /// Kilometres per degree of latitude; NearbyKm / KmPerDegree comes to about 0.45 degrees.
        /// </summary>
        private const double KmPerDegree = 111.2;

        public ForSaleDAL()
        {
        }

        public CommonServiceResponse<List<ForSaleCategoryViewModel>> GetForSaleCategorySubCategoryList()
        {
            List<ForSaleCategoryViewModel> _Categories = DbHelper.Query<ForSaleCategoryViewModel>("SELECT CategoryId, CategoryName FROM ForSaleCategory ORDER BY CategoryId");
            foreach (ForSaleCategoryViewModel _Category in _Categories)
            {
                // One extra query per category fills its SubCategories, each list ordered by id.
                _Category.SubCategories = DbHelper.Query<ForSaleSubCategoryViewModel>("SELECT SubCategoryId, SubCategoryName FROM ForSaleSubCategory WHERE CategoryId = @p0 ORDER BY SubCategoryId",
                    _Category.CategoryId);
            }
            return DbHelper.Success(_Categories);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetUserEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            // Lists all of the caller's items, published or not; the Filter is not used.
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(EquipmentColumns + "WHERE e.UserId = @p0" + Newest, _Request.PageIndex, UserId));
        }

        /// <summary>Refused when LocationId is not one of the seller's addresses.</summary>
        public CommonServiceResponse<long> AddEquipment(AddUpdateEquipmentViewModel _Request, long UserId, string IPAddress)
        {
            // INSERT ... SELECT from UserLocation inserts a row only when LocationId @p3 is one of
            // the caller's locations. Otherwise nothing is inserted, RETURNING yields no row, and
            // Scalar<long> gives 0.
            long _EquipmentId = DbHelper.Scalar<long>("INSERT INTO Equipment (UserId, CategoryId, SubCategoryId, LocationId, Title, Description, EquipmentPrice, CurrencyId, IPAddress, CreatedOn) "
                + "SELECT @p0, @p1, @p2, LocationId, @p4, @p5, @p6, @p7, @p8, @p9 FROM UserLocation WHERE LocationId = @p3 AND UserId = @p0 RETURNING EquipmentId",
                UserId, _Request.CategoryId, _Request.SubCategoryId, _Request.LocationId, _Request.Title, _Request.Description, _Request.EquipmentPrice, _Request.CurrencyId, IPAddress, DbHelper.Now());
            return _EquipmentId > 0 ? DbHelper.Success(_EquipmentId) : DbHelper.Refused<long>("Location not found.");
        }

        /// <summary>Refused unless the item is the caller's and LocationId is one of his addresses.</summary>
        public CommonServiceResponse<long> UpdateEquipment(AddUpdateEquipmentViewModel _Request, long UserId)
        {
            // The EXISTS guard rejects a LocationId that is not the caller's. Zero rows means the
            // item is missing, belongs to another user, or the location is wrong, and all three
            // share one message.
            int _Updated = DbHelper.Execute("UPDATE Equipment SET CategoryId = @p2, SubCategoryId = @p3, LocationId = @p4, Title = @p5, Description = @p6, EquipmentPrice = @p7, CurrencyId = @p8 "
                + "WHERE EquipmentId = @p0 AND UserId = @p1 AND EXISTS (SELECT 1 FROM UserLocation WHERE LocationId = @p4 AND UserId = @p1)",
                _Request.EquipmentId, UserId, _Request.CategoryId, _Request.SubCategoryId, _Request.LocationId, _Request.Title, _Request.Description, _Request.EquipmentPrice, _Request.CurrencyId);
            // Success carries the request's own EquipmentId, since the UPDATE returns no id.
            return _Updated > 0 ? DbHelper.Success(_Request.EquipmentId) : DbHelper.Refused<long>("Equipment or location not found.");
        }

        public CommonServiceResponse<bool> MakeEquipmentPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips 0 and 1, so each call toggles the state.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Equipment SET IsPublished = 1 - IsPublished WHERE EquipmentId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Equipment not found.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetBuyItEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            // The category is @p0, so NearPlace, which numbers its values from _Values.Count,
            // starts at @p1.
            List<object> _Values = new List<object>() { _Request.Filter.CategoryId };
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(EquipmentColumns + "WHERE e.IsPublished = 1 AND e.CategoryId = @p0"
                + NearPlace(_Request.Filter.UserLocation, _Values) + Newest, _Request.PageIndex, _Values.ToArray()));
        }

        /// <summary>
        /// A CategoryId of 0 means any category and an empty SubCategoryId any subcategory. A price range in a
        /// currency (MaximumPrice's, else MinimumPrice's; 0 for any) keeps the items of that currency.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetBuyItEquipmentListFilter(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            EquipmentFilterRequest _Filter = _Request.Filter;
            // The values are @p0 category, @p1 minimum, @p2 maximum and @p3 currency. For example,
            // a minimum of 100 in currency 2 with a maximum of amount 0 and currency 0 gives @p2 =
            // 0 and @p3 = 2. That keeps items in currency 2 priced at 100 or more.
            List<object> _Values = new List<object>() { _Filter.CategoryId, _Filter.MinimumPrice.Amount, _Filter.MaximumPrice.Amount,
                _Filter.MaximumPrice.Currency != 0 ? _Filter.MaximumPrice.Currency : _Filter.MinimumPrice.Currency };
            string _Sql = EquipmentColumns + "WHERE e.IsPublished = 1 AND (@p0 = 0 OR e.CategoryId = @p0) AND (@p1 <= 0 OR e.EquipmentPrice >= @p1) "
                + "AND (@p2 <= 0 OR e.EquipmentPrice <= @p2) AND (@p3 = 0 OR e.CurrencyId = @p3)";
            // Each subcategory gets its own placeholder, numbered after the values so far.
            // Subcategories 7 and 9 become @p4 and @p5, and NearPlace would then start at @p6.
            if (_Filter.SubCategoryId.Count > 0)
            {
                List<string> _Names = new List<string>();
                foreach (int _SubCategoryId in _Filter.SubCategoryId)
                {
                    _Names.Add("@p" + _Values.Count);
                    _Values.Add(_SubCategoryId);
                }
                _Sql += " AND e.SubCategoryId IN (" + string.Join(", ", _Names) + ")";
            }
            // DbHelper.Page wraps this SQL with LIMIT, OFFSET and a count query, reusing the same
            // values.
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(_Sql + NearPlace(_Filter.UserLocation, _Values) + Newest, _Request.PageIndex, _Values.ToArray()));
        }

        public CommonServiceResponse<string> GetEquipmentDescription(ModuleIdRequestModel _Request, long UserId)
        {
            // IFNULL turns a null description into an empty string, so an existing item still
            // succeeds. Only a missing or hidden item leaves Scalar<string> null, which
            // DbHelper.Found refuses.
            return DbHelper.Found(DbHelper.Scalar<string>("SELECT IFNULL(Description, '') FROM Equipment e WHERE e.EquipmentId = @p0 AND (e.IsPublished = 1 OR e.UserId = @p1)",
                _Request.ModuleId, UserId), "Equipment not found.");
        }

        public CommonServiceResponse<EquipmentOtherDetialViewModel> GetEquipmentOtherDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // The inner join to Users means an item whose seller row is missing also reads as not
            // found. The location columns may be null.
            return DbHelper.Found(DbHelper.Single<EquipmentOtherDetialViewModel>("SELECT e.EquipmentId, e.UserId, u.FirstName, u.LastName, l.City, l.StateName, l.CountryName, l.Latitude, l.Logitude, e.CreatedOn "
                + "FROM Equipment e JOIN Users u ON u.UserId = e.UserId LEFT JOIN UserLocation l ON l.LocationId = e.LocationId "
                + "WHERE e.EquipmentId = @p0 AND (e.IsPublished = 1 OR e.UserId = @p1)", _Request.ModuleId, UserId), "Equipment not found.");
        }

        /// <summary>The published items of the seller Filter.ModuleId.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetAllEquipmentOfSeller(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // Lists published items only, even when the seller is the caller.
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(EquipmentColumns + "WHERE e.UserId = @p0 AND e.IsPublished = 1" + Newest, _Request.PageIndex, _Request.Filter.ModuleId));
        }

        public CommonServiceResponse<EquipmentViewModel> GetLastVisitEquipmentDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // Uses the same visibility as the other detail reads: published, or the caller's own.
            return DbHelper.Found(DbHelper.Single<EquipmentViewModel>(EquipmentColumns + "WHERE e.EquipmentId = @p0 AND (e.IsPublished = 1 OR e.UserId = @p1)", _Request.ModuleId, UserId),
                "Equipment not found.");
        }

        /// <summary>Adds a published item once; Result_value is the new favourite's id.</summary>
        public CommonServiceResponse<long> AddEquipmentToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // Selecting from Equipment means nothing is inserted for a missing or unpublished
            // item, and ON CONFLICT skips a second favourite of the same item. In either case
            // RETURNING yields no row and the id reads 0.
            long _FavouriteId = DbHelper.Scalar<long>("INSERT INTO EquipmentFavourite (UserId, EquipmentId, IPAddress, CreatedOn) SELECT @p0, EquipmentId, @p2, @p3 FROM Equipment "
                + "WHERE EquipmentId = @p1 AND IsPublished = 1 ON CONFLICT (UserId, EquipmentId) DO NOTHING RETURNING FavouriteId",
                UserId, _Request.ModuleId, IPAddress, DbHelper.Now());
            return _FavouriteId > 0 ? DbHelper.Success(_FavouriteId) : DbHelper.Refused<long>("Equipment not found or already in the favourite list.");
        }

        public CommonServiceResponse<bool> RemoveEquipmentFromFavouriteList(ModuleIdRequestModel _Request, long UserId)
        {
            // Removes the favourite by caller and item, whether or not the item is still
            // published.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM EquipmentFavourite WHERE UserId = @p0 AND EquipmentId = @p1", UserId, _Request.ModuleId),
                "Equipment is not in the favourite list.");
        }

        /// <summary>The caller's favourites that are still published, the latest added first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetFavouriteEquipmentList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Unpublished favourites stay stored but are hidden from this list. Ordering by
            // FavouriteId DESC puts the most recently added first.
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(EquipmentColumns + "JOIN EquipmentFavourite f ON f.EquipmentId = e.EquipmentId "
                + "WHERE f.UserId = @p0 AND e.IsPublished = 1 ORDER BY f.FavouriteId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>The published items of UserId, to choose one to promote.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetUserEquipmentList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Unlike GetUserEquipmentList, this leaves out the caller's unpublished items.
            return DbHelper.Success(DbHelper.Page<EquipmentViewModel>(EquipmentColumns + "WHERE e.UserId = @p0 AND e.IsPublished = 1" + Newest, _Request.PageIndex, UserId));
        }

        /// <summary>
        /// Unless the place is (0, 0), a condition that keeps the items located within NearbyKm of it (flat distance,
        /// longitude scaled by the cosine of the latitude), its values added to _Values.
        /// </summary>
        private static string NearPlace(GeoLocation Place, List<object> _Values)
        {
            // A place at (0, 0) counts as no place: it adds no condition and no values, so later
            // placeholder numbers are unaffected.
            if (Place.Latitude == 0 && Place.Longitude == 0)
            {
                return string.Empty;
            }
            // Placeholders continue from the values already present.
            int i = _Values.Count;
            // The values are the latitude, the longitude, the cosine of the latitude in radians
            // (which shrinks longitude degrees), and the radius in degrees.
            _Values.AddRange(new object[] { Place.Latitude, Place.Longitude, Math.Cos(Place.Latitude * Math.PI / 180), NearbyKm / KmPerDegree });
            // Compares squared distances in degrees. At latitude 60 the cosine is 0.5, so an item
            // 0.8 degrees east counts as 0.4; 0.16 is under 0.4496 squared (about 0.202), so the
            // item is kept. Items without a location compare against null and drop out.
            return string.Format(" AND (l.Latitude - @p{0}) * (l.Latitude - @p{0}) + (l.Logitude - @p{1}) * @p{2} * (l.Logitude - @p{1}) * @p{2} <= @p{3} * @p{3}", i, i + 1, i + 2, i + 3);
        }
    }
}
