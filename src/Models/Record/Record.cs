using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.Record
{
    /// <summary>A producer with the owner's address and contacts; Services (the published ones) is filled in a detail only.</summary>
    public class AdvancedProducerViewModel
    {
        public long ProducerId { get; set; }
        public long UserId { get; set; }
        public string CompanyName { get; set; }
        public string City { get; set; }
        public double Latitude { get; set; }
        public double Logitude { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public List<ProducerServicesViewModel> Services { get; set; }
    }

    /// <summary>The caller's own producer profile with all of its services.</summary>
    public class ListServiceProducerViewModel
    {
        public long ProducerId { get; set; }
        public string CompanyName { get; set; }
        public long LocationId { get; set; }
        public long ContactEmailId { get; set; }
        public long ContactPhoneId { get; set; }
        public List<ProducerServicesViewModel> Services { get; set; }
    }

    public class ServiceMasterViewModel
    {
        public long ServiceId { get; set; }
        public string ServiceName { get; set; }
    }

    /// <summary>Producers nearest to Location come first; an empty location keeps the newest first.</summary>
    public class ProducerFilterViewModel
    {
        public GeoLocation Location { get; set; }
    }

    /// <summary>LocationId is one of the owner's addresses, ContactEmailId and ContactPhoneId the owner's contacts (0 = none).</summary>
    public class CreateUpdateProducerProfile
    {
        public long ProducerId { get; set; }
        public string CompanyName { get; set; }
        public long LocationId { get; set; }
        public long ContactEmailId { get; set; }
        public long ContactPhoneId { get; set; }
    }

    /// <summary>A master service (ServiceId) or, with ServiceId 0, one of its own ServiceTitle; read back, ServiceTitle is the master's name.</summary>
    public class ProducerServicesViewModel
    {
        public long ProducerServiceId { get; set; }
        public long ProducerId { get; set; }
        public long ServiceId { get; set; }
        public string ServiceTitle { get; set; }
        public bool IsPublished { get; set; }
    }

    /// <summary>UserId is the writer.</summary>
    public class TestimonialViewModel
    {
        public long TestimonialId { get; set; }
        public long ProducerId { get; set; }
        public long UserId { get; set; }
        public string Testimonial { get; set; }
        public bool IsAttached { get; set; }
    }

    public class TestimonialRequestViewModel
    {
        public long ProducerId { get; set; }
        public long TestimonialId { get; set; }
    }

    public class AddRemoveTestimonialFromProfileViewModel
    {
        public long ProducerId { get; set; }
        public long TestimonialId { get; set; }
    }

    public class MyMusicFilterViewModel
    {
    }

    /// <summary>A SoundCloud track UserId linked to a module.</summary>
    public class MyMusicSoundCloudViewModel
    {
        public long TrackId { get; set; }
        public long UserId { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string SoundCloudTrackId { get; set; }
    }

    /// <summary>A YouTube video UserId linked to a module.</summary>
    public class MyMusicYouTubeViewModel
    {
        public long VideoId { get; set; }
        public long UserId { get; set; }
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public string YouTubeVideoId { get; set; }
    }

    /// <summary>A member a media is shared with, in band BandId.</summary>
    public class SharedMediaMemberViewModel
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long BandId { get; set; }
    }

    /// <summary>A kind of media that is shared: MediaType 1 audio (a SoundCloud track), 2 video (a YouTube video).</summary>
    public class MyMusicShareMasterViewModel
    {
        public int MediaType { get; set; }
        public string MediaTypeName { get; set; }
    }

    public class ShareMediaRequestViewModel
    {
        public long MediaId { get; set; }
        public int MediaType { get; set; }
        public long ShareWithId { get; set; }
    }

    public class MultipleSharedMediaRequestViewModel
    {
        public long BandId { get; set; }
        public long MediaId { get; set; }
        public int MediaType { get; set; }
        public List<long> ShareWithId { get; set; }
    }
}
