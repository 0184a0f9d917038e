using PrivoRo.DataAccessLayer.Band;
using PrivoRo.DataAccessLayer.Learn;
using PrivoRo.DataAccessLayer.Patronage;
using PrivoRo.Models.Common;

namespace PrivoRo.DataAccessLayer.CommonUtilities
{
    /// <summary>
    /// Deletes and publishes or unpublishes the caller's row ModuleId of a module, in that module's own table
    /// (ArtistLuteSponsored: the artist profile, Record: a producer's service, Learn: a lesson, Play: a performance).
    /// </summary>
    public class CommonActivitiesDAL
    {
        private const string OwnedByP1 = "UserId = @p1";

        public CommonActivitiesDAL()
        {
        }

        public CommonServiceResponse<bool> UpdatePublishUnPublishDetail(MakePublishUnPublishRequest _Request, long UserId)
        {
            string[] _Table = ModuleTable(_Request.Module);
            if (_Table == null)
            {
                return DbHelper.Refused<bool>("Given module name is not supported.");
            }
            return DbHelper.Changed(DbHelper.Execute("UPDATE " + _Table[0] + " SET IsPublished = 1 - IsPublished WHERE " + _Table[1] + " = @p0 AND " + _Table[2],
                _Request.ModuleId, UserId), "Module detail not found.");
        }

        /// <summary>Deletes the row with the rows the module's own delete removes with it (Space and Play: by trigger).</summary>
        public CommonServiceResponse<bool> DeleteModuleDetail(ModuleIdRequestModel _Request, long UserId)
        {
            string[] _Table = ModuleTable(_Request.Module);
            if (_Table == null)
            {
                return DbHelper.Refused<bool>("Given module name is not supported.");
            }
            int _Deleted = DbHelper.Execute("DELETE FROM " + _Table[0] + " WHERE " + _Table[1] + " = @p0 AND " + _Table[2], _Request.ModuleId, UserId);
            if (_Deleted > 0 && _Table.Length > 3)
            {
                DbHelper.Execute(_Table[3], _Request.ModuleId);
            }
            return DbHelper.Changed(_Deleted, "Module detail not found.");
        }

        /// <summary>
        /// The module's table, its id column, the condition that a row is the caller's (@p1) and, where there are any,
        /// the deletes of the rows that go with a deleted row (@p0); null for a module without a table.
        /// </summary>
        private static string[] ModuleTable(CMModules Module)
        {
            switch (Module)
            {
                case CMModules.ArtistLuteSponsored:
                    return new[] { "ArtistProfile", "ArtistProfileId", OwnedByP1, PatronageDAL.ProfileRows("@p0") };
                case CMModules.Band:
                    return new[] { "Band", "BandId", OwnedByP1, BandDAL.BandRows };
                case CMModules.Learn:
                    return new[] { "Lesson", "LessonId", OwnedByP1, LearnDAL.LessonRows };
                case CMModules.Record:
                    return new[] { "ProducerService", "ProducerServiceId", "ProducerId IN (SELECT ProducerId FROM Producer WHERE UserId = @p1)" };
                case CMModules.Discuss:
                    return new[] { "Topic", "TopicId", OwnedByP1, "DELETE FROM TopicComment WHERE TopicId = @p0; DELETE FROM TopicLike WHERE TopicId = @p0" };
                case CMModules.Play:
                    return new[] { "Performance", "PlayId", OwnedByP1 };
                case CMModules.Space:
                    return new[] { "Space", "SpaceId", OwnedByP1 };
                case CMModules.ForSale:
                    return new[] { "Equipment", "EquipmentId", OwnedByP1 };
                case CMModules.Read:
                    return new[] { "Article", "ArticleId", OwnedByP1 };
                default:
                    return null;
            }
        }
    }
}
