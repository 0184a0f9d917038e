/*
 * Exercises the for-sale business layer end to end through a ForSaleBL instance. Each test makes
 * fresh users through TestData and registers a seller address through UserBL. It then lists
 * equipment with Sell, which adds an item and, by default, publishes it, and reads the items back
 * through the owner, buyer, favourite and filter queries. Sell must come after NewLocation,
 * because AddEquipment takes the location id that NewLocation returns. Tests share no stored state
 * in this class, so keeping them apart rests on new user ids and on the latitude each test
 * chooses.
 */
using PrivoRo.BusinessLayer.ForSale;
using PrivoRo.BusinessLayer.User;
using PrivoRo.Models.Common;
using PrivoRo.Models.ForSale;
using PrivoRo.Models.ManageLocation;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    /// <summary>Each test sells at its own place (latitude), so the buy lists near it hold only its items.</summary>
    public class ForSaleBLTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so each test gets its own ForSaleBL.
        /// </summary>
        private readonly ForSaleBL _ForSaleBL = new ForSaleBL();

        /// <summary>
        /// Registers an address for UserId through UserBL and returns the new location id from
        /// Result_value. City is built from the latitude, so latitude -12 gives "Town-12", which
        /// the buyer test reads back as the seller's city. Longitude is fixed at -30, the same
        /// value Filter and the buy list requests send.
        /// </summary>
        private static long NewLocation(long UserId, double Latitude)
        {
            return new UserBL().AddUserLocation(new UserLocationViewModel() { CountryName = "Romania", StateName = "Cluj", City = "Town" + Latitude, Street = "Main 1", Zip = "400001",
                Latitude = Latitude, Logitude = -30 }, UserId, "ip").Result_value;
        }

        /// <summary>
        /// Adds an item in category 1 and publishes it unless Publish is false, then returns the
        /// new equipment id for building module requests. The description comes from the title, so
        /// "Guitar" becomes "Guitar for sale", which the buyer test reads back.
        /// </summary>
        private long Sell(long UserId, long LocationId, string Title, float Price, long SubCategoryId = 1, long CurrencyId = 1, bool Publish = true)
        {
            long _EquipmentId = _ForSaleBL.AddEquipment(new AddUpdateEquipmentViewModel() { CategoryId = 1, SubCategoryId = SubCategoryId, LocationId = LocationId, Title = Title,
                Description = Title + " for sale", EquipmentPrice = Price, CurrencyId = CurrencyId }, UserId, "ip").Result_value;
            if (Publish)
            {
                // Publishing a new draft must report 1, so a failed publish stops the test in this
                // helper and not later at a list assertion.
                Assert.Equal(1, _ForSaleBL.MakeEquipmentPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _EquipmentId }, UserId).Result);
            }
            return _EquipmentId;
        }

        /// <summary>
        /// Projects a paged response to item titles in the order the service returns them, so the
        /// assertions compare exact sequences including order.
        /// </summary>
        private static IEnumerable<string> Titles(CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> _Response)
        {
            return _Response.Result_value.SearchResult.Select(e => e.Title);
        }

        /// <summary>
        /// Runs the buy-it filter as user 0 at the given latitude, for page 1, with a price range
        /// and zero or more subcategory ids. With no subcategory ids the params array becomes an
        /// empty list. The filter test shows that 0 as a maximum sets no upper limit: Filter(-16,
        /// 15, 0) keeps both the 20 and the 30 item.
        /// </summary>
        private CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> Filter(double Latitude, float Minimum, float Maximum, params int[] SubCategoryId)
        {
            return _ForSaleBL.GetBuyItEquipmentListFilter(new CommonPagingFilterRequest<EquipmentFilterRequest>() { PageIndex = 1, Filter = new EquipmentFilterRequest() {
                UserLocation = new GeoLocation() { Latitude = Latitude, Longitude = -30 }, MinimumPrice = new Money() { Amount = Minimum }, MaximumPrice = new Money() { Amount = Maximum },
                SubCategoryId = SubCategoryId.ToList() } }, 0);
        }

        [Fact]
        public void CategoriesComeWithTheirSubcategories()
        {
            List<ForSaleCategoryViewModel> _Categories = _ForSaleBL.GetForSaleSubCategorySubCategoryList().Result_value;

            // Assert.Equal compares the sequences element by element, so the Instruments
            // subcategories must come in exactly this order.
            Assert.Equal(new[] { "Guitars", "Keyboards", "Drums", "Wind instruments" }, _Categories.Single(c => c.CategoryName == "Instruments").SubCategories.Select(s => s.SubCategoryName));
            Assert.All(_Categories, c => Assert.NotEmpty(c.SubCategories));
        }

        [Fact]
        public void SellerAddsUpdatesAndPublishesEquipmentAndOffersItForBeats()
        {
            long _Seller = TestData.NewUserId();
            long _LocationId = NewLocation(_Seller, -10);
            // The item starts as a draft, so the first checks see the state before publishing.
            long _EquipmentId = Sell(_Seller, _LocationId, "Old amp", 50, Publish: false);
            CommonPagingFilterRequest<string> _Mine = new CommonPagingFilterRequest<string>() { PageIndex = 1 };
            // _Mine has no filter and lists the caller's own items. _Sellers puts the seller id,
            // as text, in the filter so that another user can list this seller's items.
            CommonPagingFilterRequest<string> _Sellers = new CommonPagingFilterRequest<string>() { PageIndex = 1, Filter = _Seller.ToString() };

            // The owner's own list still shows an unpublished item, flagged as not published.
            Assert.False(_ForSaleBL.GetUserEquipmentList(new CommonPagingFilterRequest<EquipmentFilterRequest>() { PageIndex = 1 }, _Seller).Result_value.SearchResult.Single().IsPublished);
            // The redeem-beat list leaves out the draft, so it stays empty until the item is
            // published.
            Assert.Empty(Titles(_ForSaleBL.GetUserEquipmentList_RedeemBeat(_Mine, _Seller)));
            // Updating returns the same equipment id. The price drops from 50 to 45, and a later
            // check reads that back.
            Assert.Equal(_EquipmentId, _ForSaleBL.UpdateEquipment(new AddUpdateEquipmentViewModel() { EquipmentId = _EquipmentId, CategoryId = 1, LocationId = _LocationId,
                Title = "Tube amp", EquipmentPrice = 45, CurrencyId = 1 }, _Seller).Result_value);
            Assert.Equal(1, _ForSaleBL.MakeEquipmentPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _EquipmentId }, _Seller).Result);

            EquipmentViewModel _Own = _ForSaleBL.GetUserEquipmentList(new CommonPagingFilterRequest<EquipmentFilterRequest>() { PageIndex = 1 }, _Seller).Result_value.SearchResult.Single();
            Assert.True(_Own.IsPublished);
            Assert.Equal(45, _Own.EquipmentPrice);
            Assert.Equal(new[] { "Tube amp" }, Titles(_ForSaleBL.GetUserEquipmentList_RedeemBeat(_Mine, _Seller)));
            // A new, unrelated user who passes the seller id as the filter sees the same published
            // item.
            Assert.Equal(new[] { "Tube amp" }, Titles(_ForSaleBL.GetUserEquipmentList_RedeemBeat(_Sellers, TestData.NewUserId())));
        }

        [Fact]
        public void BuyerBrowsesACategoryAndReadsAnItemAndItsSeller()
        {
            long _Seller = TestData.NewUserId("Sorin");
            long _LocationId = NewLocation(_Seller, -12);
            long _GuitarId = Sell(_Seller, _LocationId, "Guitar", 300);
            // This draft sits at the same place and in the same category as the guitar, so its
            // absence from the buy list shows that unpublished items are hidden from buyers.
            Sell(_Seller, _LocationId, "Hidden drum", 90, Publish: false);
            long _Buyer = TestData.NewUserId();
            ModuleIdRequestModel _Guitar = new ModuleIdRequestModel() { ModuleId = _GuitarId };

            Assert.Equal(new[] { "Guitar" }, Titles(_ForSaleBL.GetBuyItEquipmentList(new CommonPagingFilterRequest<EquipmentFilterRequest>() { PageIndex = 1,
                Filter = new EquipmentFilterRequest() { CategoryId = 1, UserLocation = new GeoLocation() { Latitude = -12, Longitude = -30 } } }, _Buyer)));
            Assert.Equal("Guitar for sale", _ForSaleBL.GetEquipmentDescription(_Guitar, _Buyer).Result_value);
            EquipmentOtherDetialViewModel _Other = _ForSaleBL.GetEquipmentOtherDetail(_Guitar, _Buyer).Result_value;
            // FirstName comes from the name given to NewUserId, and City from NewLocation ("Town"
            // + -12).
            Assert.Equal(new[] { "Sorin", "Town-12" }, new[] { _Other.FirstName, _Other.City });
            // The seller's own user id is passed as ModuleId to list everything that seller has
            // published.
            Assert.Equal(new[] { "Guitar" }, Titles(_ForSaleBL.GetAllEquipmentOfSeller(new CommonPagingFilterRequest<ModuleIdRequestModel>() { PageIndex = 1,
                Filter = new ModuleIdRequestModel() { ModuleId = _Seller } }, _Buyer)));
            Assert.Equal(300, _ForSaleBL.GetLastVisitEquipmentDetail(_Guitar, _Buyer).Result_value.EquipmentPrice);
        }

        [Fact]
        public void FavouritesAreAddedOnceListedAndRemoved()
        {
            long _Seller = TestData.NewUserId();
            long _LocationId = NewLocation(_Seller, -14);
            ModuleIdRequestModel _Mic = new ModuleIdRequestModel() { ModuleId = Sell(_Seller, _LocationId, "Mic", 80) };
            ModuleIdRequestModel _Draft = new ModuleIdRequestModel() { ModuleId = Sell(_Seller, _LocationId, "Draft", 10, Publish: false) };
            long _Buyer = TestData.NewUserId();
            CommonPagingFilterRequest<string> _List = new CommonPagingFilterRequest<string>() { PageIndex = 1 };

            Assert.True(_ForSaleBL.AddEquipmentToFavouriteList(_Mic, _Buyer, "ip").Result_value > 0);
            // Adding the same item a second time returns a Result of 0, so a favourite is stored
            // only once.
            Assert.Equal(0, _ForSaleBL.AddEquipmentToFavouriteList(_Mic, _Buyer, "ip").Result);
            // A draft item cannot be added to favourites.
            Assert.Equal(0, _ForSaleBL.AddEquipmentToFavouriteList(_Draft, _Buyer, "ip").Result);
            Assert.Equal(new[] { "Mic" }, Titles(_ForSaleBL.GetFavouriteEquipmentList(_List, _Buyer)));
            Assert.Equal(1, _ForSaleBL.RemoveEquipmentFromFavouriteList(_Mic, _Buyer).Result);
            // Removing an item that is no longer a favourite returns 0, not 1.
            Assert.Equal(0, _ForSaleBL.RemoveEquipmentFromFavouriteList(_Mic, _Buyer).Result);
            Assert.Empty(Titles(_ForSaleBL.GetFavouriteEquipmentList(_List, _Buyer)));
        }

        [Fact]
        public void FilterKeepsOnlyItemsWithinThePriceRangeSubcategoriesAndPlace()
        {
            long _Seller = TestData.NewUserId();
            long _LocationId = NewLocation(_Seller, -16);
            // The four items are Ten (subcategory 1, price 10), Twenty (subcategory 2, price 20),
            // Thirty (subcategory 1, price 30) and Far (subcategory 1, price 20, at latitude -16.7
            // and not -16).
            Sell(_Seller, _LocationId, "Ten", 10);
            Sell(_Seller, _LocationId, "Twenty", 20, SubCategoryId: 2);
            Sell(_Seller, _LocationId, "Thirty", 30);
            Sell(_Seller, NewLocation(_Seller, -16.7), "Far", 20);

            // Far also costs 20, so only distance keeps it out of the 15 to 25 range at latitude
            // -16.
            Assert.Equal(new[] { "Twenty" }, Titles(Filter(-16, 15, 25)));
            // The expected order here and below is the reverse of the order the items were created
            // in.
            Assert.Equal(new[] { "Thirty", "Twenty" }, Titles(Filter(-16, 15, 0)));
            // Subcategories 1 and 3 keep Ten and Thirty and drop Twenty, which is in subcategory
            // 2. Subcategory 3 matches no item.
            Assert.Equal(new[] { "Thirty", "Ten" }, Titles(Filter(-16, 0, 0, 1, 3)));
            // Latitude -16.35 lies 0.35 degrees from both seller locations, so the items at both
            // places come back.
            Assert.Equal(new[] { "Far", "Thirty", "Twenty", "Ten" }, Titles(Filter(-16.35, 0, 0)));
            // Without price bounds or subcategory ids, at Far's own latitude, only Far is near
            // enough.
            CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> _Defaults = _ForSaleBL.GetBuyItEquipmentListFilter(new CommonPagingFilterRequest<EquipmentFilterRequest>()
                { PageIndex = 1, Filter = new EquipmentFilterRequest() { UserLocation = new GeoLocation() { Latitude = -16.7, Longitude = -30 } } }, 0);
            Assert.Equal(new[] { "Far" }, Titles(_Defaults));
        }

        [Fact]
        public void OthersCannotChangeUseOrSeeUnpublishedEquipment()
        {
            long _Seller = TestData.NewUserId();
            long _LocationId = NewLocation(_Seller, -18);
            long _EquipmentId = Sell(_Seller, _LocationId, "Keyboard", 500, Publish: false);
            long _Other = TestData.NewUserId();
            ModuleIdRequestModel _Keyboard = new ModuleIdRequestModel() { ModuleId = _EquipmentId };
            // This edit is built from the seller's real equipment and location ids, so any refusal
            // below comes from who the caller is.
            AddUpdateEquipmentViewModel _Edit = new AddUpdateEquipmentViewModel() { EquipmentId = _EquipmentId, CategoryId = 1, LocationId = _LocationId, Title = "Mine", CurrencyId = 1 };

            Assert.Equal(0, _ForSaleBL.UpdateEquipment(_Edit, _Other).Result);
            Assert.Equal(0, _ForSaleBL.MakeEquipmentPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _EquipmentId }, _Other).Result);
            // With EquipmentId reset to 0, the same model becomes an add request against the
            // seller's location. Made by another user, it is refused with 0.
            _Edit.EquipmentId = 0;
            Assert.Equal(0, _ForSaleBL.AddEquipment(_Edit, _Other, "ip").Result);
            // The draft's description, other detail and last-visit detail are each refused to a
            // user who is not the owner.
            Assert.Equal(0, _ForSaleBL.GetEquipmentDescription(_Keyboard, _Other).Result);
            Assert.Equal(0, _ForSaleBL.GetEquipmentOtherDetail(_Keyboard, _Other).Result);
            Assert.Equal(0, _ForSaleBL.GetLastVisitEquipmentDetail(_Keyboard, _Other).Result);
            // The owner can still read the draft.
            Assert.Equal("Keyboard", _ForSaleBL.GetLastVisitEquipmentDetail(_Keyboard, _Seller).Result_value.Title);
        }

        [Fact]
        public void InvalidRequestsAreRefusedWithTheirMessage()
        {
            long _UserId = TestData.NewUserId();
            // LocationId is never set on this model.
            AddUpdateEquipmentViewModel _NoLocation = new AddUpdateEquipmentViewModel() { CategoryId = 1, Title = "Amp", CurrencyId = 1 };

            CommonCustomError _Error = _ForSaleBL.AddEquipment(_NoLocation, _UserId, "ip").Error_value;
            Assert.Equal((102, "Location can not be blank."), (_Error.ErrorCode, _Error.ErrorText));
            // Here the location id is present, so the negative price is the check that fails.
            Assert.Equal("Equipment price can not be negative.", _ForSaleBL.AddEquipment(new AddUpdateEquipmentViewModel() { CategoryId = 1, LocationId = 1, Title = "Amp",
                EquipmentPrice = -1, CurrencyId = 1 }, _UserId, "ip").Error_value.ErrorText);
            // A buy list request whose filter has no CategoryId is refused.
            Assert.Equal("CategoryId can not be blank.", _ForSaleBL.GetBuyItEquipmentList(new CommonPagingFilterRequest<EquipmentFilterRequest>() { PageIndex = 1,
                Filter = new EquipmentFilterRequest() }, _UserId).Error_value.ErrorText);
            Assert.Equal("Page index can not be blank.", _ForSaleBL.GetFavouriteEquipmentList(new CommonPagingFilterRequest<string>(), _UserId).Error_value.ErrorText);
            // The filter here holds a seller id as text, so a value that is not a number, such as
            // "abc", is refused with code 101.
            Assert.Equal(101, _ForSaleBL.GetUserEquipmentList_RedeemBeat(new CommonPagingFilterRequest<string>() { PageIndex = 1, Filter = "abc" }, _UserId).Error_value.ErrorCode);
        }
    }
}
