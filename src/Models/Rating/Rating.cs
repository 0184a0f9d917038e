using PrivoRo.Models.Common;

namespace PrivoRo.Models.Rating
{
    /// <summary>A rating of 1 to 5 of the row ModuleId of a module, whose owner is OwnerId.</summary>
    public class RatingViewModel
    {
        public long RatingId { get; set; }
        public int Rating { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public long OwnerId { get; set; }
    }

    /// <summary>The rating stored, with the average and count of all ratings of its module row.</summary>
    public class RatingResultViewModel
    {
        public long RatingId { get; set; }
        public float AverageRating { get; set; }
        public int RatingCount { get; set; }
    }

    /// <summary>A rating with the user (UserId) who gave it.</summary>
    public class AdvancedRatingViewModel : RatingViewModel
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long CreatedOn { get; set; }
    }
}
