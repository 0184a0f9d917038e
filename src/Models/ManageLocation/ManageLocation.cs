/*
 * Data shapes for places and saved addresses. Region, country, state and city lists each narrow by
 * their parent through FilterViewModel, and a user's saved addresses carry their own location ids.
 */
namespace PrivoRo.Models.ManageLocation
{
    public class RegionViewModel
    {
        public long RegionId { get; set; }
        public string RegionName { get; set; }
    }

    public class CountryViewModel
    {
        public long CountryId { get; set; }
        public string CountryName { get; set; }
    }

    public class StateViewModel
    {
        public long StateId { get; set; }
        public string StateName { get; set; }
    }

    public class CityViewModel
    {
        public long CityId { get; set; }
        public string CityName { get; set; }
    }

    /// <summary>
    /// ModuleId is the parent: the region of the countries, the country of the states, the state of the cities.
    /// </summary>
    public class FilterViewModel
    {
        public long ModuleId { get; set; }
    }

    public class UserLocationViewModel
    {
        /// <summary>
        /// Other models' LocationId fields, such as an item's or a space's, refer to this id.
        /// </summary>
        public long LocationId { get; set; }
        public string CountryName { get; set; }
        public string StateName { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public double Latitude { get; set; }
        public double Logitude { get; set; }
        /// <summary>
        /// Marks the primary address; setting it goes through SetContactPrimaryViewModel with
        /// ContactType 3.
        /// </summary>
        public bool IsPrimary { get; set; }
    }
}
