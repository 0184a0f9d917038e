/*
 * Exercises ReadBL articles: reading, searching, favourites, and the author's own management,
 * using fresh users and random titles in a shared database. AddArticle returns the new article's
 * id, and Ids keeps the result order so lists are compared in order. The tests show that a new
 * article is published at once and that publishing is a toggle. Unpublished or deleted articles
 * drop out of every reader view, while a reader's favourite row survives an unpublish and
 * reappears when the article is published again.
 */
using PrivoRo.BusinessLayer.Read;
using PrivoRo.Models.Common;
using PrivoRo.Models.Read;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class ReadBLTests
    {
        private readonly ReadBL _ReadBL = new ReadBL();

        private long AddArticle(long UserId, string Title)
        {
            // AddNewArticle answers with a view model whose ModuleId is the article id that every
            // later call uses.
            return _ReadBL.AddNewArticle(new ReadDetailViewModel() { ArticleTitle = Title, Description = "About " + Title }, UserId, "127.0.0.1").Result_value.ModuleId;
        }

        private static CommonPagingFilterRequest<string> Page(string Filter = null)
        {
            // Filter carries search text or, for GetUserArticleList_RedeemBeat, a user id as text.
            return new CommonPagingFilterRequest<string>() { PageIndex = 1, Filter = Filter };
        }

        private static ModuleIdRequestModel Id(long ArticleId)
        {
            return new ModuleIdRequestModel() { ModuleId = ArticleId };
        }

        private static string Unique()
        {
            // Every title shares the "Art" prefix; the ten random hex digits after it make a
            // search on Substring(3) match only this article.
            return "Art" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private static List<long> Ids(CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> Response)
        {
            return Response.Result_value.SearchResult.Select(a => a.ArticleId).ToList();
        }

        [Fact]
        public void ArticlesAreListedReadSearchedAndLastVisited()
        {
            long _Reader = TestData.NewUserId();
            string _Title = Unique();
            long _ArticleId = AddArticle(TestData.NewUserId(), _Title);

            Assert.Contains(_ArticleId, Ids(_ReadBL.GetArticleList(Page(), _Reader)));
            Assert.Equal("About " + _Title, _ReadBL.GetArticleDetail(Id(_ArticleId), _Reader).Result_value.Description);
            // Searching the random part without the "Art" prefix still finds the title, so the
            // search matches text inside titles.
            CommonPagingResultContainer<List<ReadDetailViewModel>> _Found = _ReadBL.GetArticleListBySearch(Page(_Title.Substring(3)), _Reader).Result_value;
            // LatestCount is the number of matches, here 1.
            Assert.Equal(1, _Found.LatestCount);
            Assert.Equal(_Title, _Found.SearchResult.Single().ArticleTitle);
            Assert.Equal(_Title, _ReadBL.GetLastVisitArticleDetail(Id(_ArticleId), _Reader).Result_value.ArticleTitle);
        }

        [Fact]
        public void OwnArticlesAreAddedEditedPublishedAndDeleted()
        {
            long _Author = TestData.NewUserId();
            long _First = AddArticle(_Author, Unique());
            long _ArticleId = AddArticle(_Author, Unique());

            // The author's list puts the newest article first.
            Assert.Equal(new List<long>() { _ArticleId, _First }, Ids(_ReadBL.GetUserArticleList(Page(), _Author)));
            Assert.Equal(1, _ReadBL.UpdateArticleDetail(new ReadDetailViewModel() { ArticleId = _ArticleId, ArticleTitle = "New title", Description = "New text" }, _Author).Result);
            ReadDetailViewModel _Managed = _ReadBL.GetManageArticleDetail(Id(_ArticleId), _Author).Result_value;
            Assert.Equal("New title", _Managed.ArticleTitle);
            // A new article starts published, so the toggle below unpublishes it.
            Assert.True(_Managed.IsPublished);

            Assert.Equal(1, _ReadBL.MakeArticlePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _ArticleId }, _Author).Result);
            Assert.False(_ReadBL.GetManageArticleDetail(Id(_ArticleId), _Author).Result_value.IsPublished);
            // The RedeemBeat list shows only published articles, even to their author.
            Assert.Equal(new List<long>() { _First }, Ids(_ReadBL.GetUserArticleList_RedeemBeat(Page(), _Author)));
            // Another user gets the same list by putting the author's id, as text, in Filter.
            Assert.Equal(new List<long>() { _First }, Ids(_ReadBL.GetUserArticleList_RedeemBeat(Page(_Author.ToString()), TestData.NewUserId())));

            Assert.Equal(1, _ReadBL.DeleteArticle(Id(_ArticleId), _Author).Result);
            Assert.Equal(new List<long>() { _First }, Ids(_ReadBL.GetUserArticleList(Page(), _Author)));
        }

        [Fact]
        public void FavoriteArticlesAreAddedOnceSearchedAndRemoved()
        {
            long _UserId = TestData.NewUserId();
            string _Title = Unique();
            long _ArticleId = AddArticle(TestData.NewUserId(), _Title);
            long _Other = AddArticle(TestData.NewUserId(), Unique());

            long _FavoriteId = _ReadBL.AddArticleInFavoriteList(Id(_ArticleId), _UserId, "ip").Result_value;
            Assert.True(_FavoriteId > 0);
            // Adding the same article again returns the first favourite id, so no duplicate row is
            // stored.
            Assert.Equal(_FavoriteId, _ReadBL.AddArticleInFavoriteList(Id(_ArticleId), _UserId, "ip").Result_value);
            _ReadBL.AddArticleInFavoriteList(Id(_Other), _UserId, "ip");

            // The favourite list puts the latest added first.
            Assert.Equal(new List<long>() { _Other, _ArticleId }, Ids(_ReadBL.GetUserFavoriteArticleList(Page(), _UserId)));
            Assert.Equal(new List<long>() { _ArticleId }, Ids(_ReadBL.GetSearchFavoriteArticleList(Page(_Title), _UserId)));
            Assert.Equal(1, _ReadBL.RemoveArticleFromFavoriteList(Id(_ArticleId), _UserId, "ip").Result);
            // A second removal finds nothing and gives Result 0 rather than an error.
            Assert.Equal(0, _ReadBL.RemoveArticleFromFavoriteList(Id(_ArticleId), _UserId, "ip").Result);
            Assert.Equal(new List<long>() { _Other }, Ids(_ReadBL.GetUserFavoriteArticleList(Page(), _UserId)));
        }

        [Fact]
        public void OnlyTheAuthorManagesAnArticle()
        {
            long _Author = TestData.NewUserId();
            long _Stranger = TestData.NewUserId();
            long _ArticleId = AddArticle(_Author, Unique());

            // The manage view refuses a stranger with code 102, while update, publish and delete
            // below only return Result 0.
            Assert.Equal(102, _ReadBL.GetManageArticleDetail(Id(_ArticleId), _Stranger).Error_value.ErrorCode);
            Assert.Equal(0, _ReadBL.UpdateArticleDetail(new ReadDetailViewModel() { ArticleId = _ArticleId, ArticleTitle = "x", Description = "y" }, _Stranger).Result);
            Assert.Equal(0, _ReadBL.MakeArticlePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _ArticleId }, _Stranger).Result);
            Assert.Equal(0, _ReadBL.DeleteArticle(Id(_ArticleId), _Stranger).Result);
            // The stranger can still read the article, because it stays published.
            Assert.Equal(1, _ReadBL.GetArticleDetail(Id(_ArticleId), _Stranger).Result);
        }

        [Fact]
        public void UnpublishedOrDeletedArticleIsHiddenFromReaders()
        {
            long _Author = TestData.NewUserId();
            long _Reader = TestData.NewUserId();
            string _Title = Unique();
            long _ArticleId = AddArticle(_Author, _Title);
            long _Deleted = AddArticle(_Author, Unique());
            // Both articles are made favourites first, so the checks below show them vanishing
            // from the reader's favourite list.
            _ReadBL.AddArticleInFavoriteList(Id(_ArticleId), _Reader, "ip");
            _ReadBL.AddArticleInFavoriteList(Id(_Deleted), _Reader, "ip");

            _ReadBL.MakeArticlePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _ArticleId }, _Author);
            _ReadBL.DeleteArticle(Id(_Deleted), _Author);

            Assert.DoesNotContain(_ArticleId, Ids(_ReadBL.GetArticleList(Page(), _Reader)));
            Assert.Equal(0, _ReadBL.GetArticleListBySearch(Page(_Title), _Reader).Result_value.LatestCount);
            Assert.Equal("Article not found.", _ReadBL.GetArticleDetail(Id(_ArticleId), _Reader).Error_value.ErrorText);
            // The last-visit view gives Result 0 for a deleted article.
            Assert.Equal(0, _ReadBL.GetLastVisitArticleDetail(Id(_Deleted), _Reader).Result);
            // The author can still read their own unpublished article.
            Assert.Equal(1, _ReadBL.GetArticleDetail(Id(_ArticleId), _Author).Result);
            Assert.Empty(_ReadBL.GetUserFavoriteArticleList(Page(), _Reader).Result_value.SearchResult);
            // A new favourite for an unpublished article is refused.
            Assert.Equal(102, _ReadBL.AddArticleInFavoriteList(Id(_ArticleId), TestData.NewUserId(), "ip").Error_value.ErrorCode);

            _ReadBL.MakeArticlePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _ArticleId }, _Author);
            // Republishing brings the reader's favourite back, so the row outlived the unpublish;
            // the deleted article does not come back.
            Assert.Equal(new List<long>() { _ArticleId }, Ids(_ReadBL.GetUserFavoriteArticleList(Page(), _Reader)));
        }

        [Fact]
        public void BlankRequestsAreRefusedWithTheirMessage()
        {
            long _UserId = TestData.NewUserId();

            // A default request has PageIndex 0, which counts as blank.
            Assert.Equal("Page index can not be blank.", _ReadBL.GetArticleList(new CommonPagingFilterRequest<string>(), _UserId).Error_value.ErrorText);
            // The Page helper leaves Filter null, which this search refuses.
            Assert.Equal("Search data can not be blank.", _ReadBL.GetSearchFavoriteArticleList(Page(), _UserId).Error_value.ErrorText);
            Assert.Equal("ModuleId can not be blank.", _ReadBL.AddArticleInFavoriteList(Id(0), _UserId, "ip").Error_value.ErrorText);
            Assert.Equal("Request parameter is not initialized properly.", _ReadBL.GetArticleDetail(null, _UserId).Error_value.ErrorText);
            Assert.Equal("Artilce description can not be blank.", _ReadBL.AddNewArticle(new ReadDetailViewModel() { ArticleTitle = "t" }, _UserId, "ip").Error_value.ErrorText);
            Assert.Equal("ArtilceId can not be blank.", _ReadBL.UpdateArticleDetail(new ReadDetailViewModel() { ArticleTitle = "t", Description = "d" }, _UserId).Error_value.ErrorText);
            // A null search text gives code 102 here.
            Assert.Equal(102, _ReadBL.GetArticleListBySearch(Page(), _UserId).Error_value.ErrorCode);
            // A Filter that is not a number gives code 101.
            Assert.Equal(101, _ReadBL.GetUserArticleList_RedeemBeat(Page("not-a-user"), _UserId).Error_value.ErrorCode);
        }
    }
}
