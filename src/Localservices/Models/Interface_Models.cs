/*
 * Each class has only a default constructor and the members inherited from object. An instance
 * carries no data, and two instances are equal only when they are the same reference.
 */
namespace VelroMex.Localservices.Models
{
    // Replies and requests of the IBusiness, ILocalservicesregister and IRespToSlr calls; no caller
    // reads them, so they have no fields.
    public class Locationlist { }
    public class Cityslist { }
    public class Gallerylist { }
    public class Videolist { }
    public class BusinessHour { }
    public class Checkdetails { }
    public class Addoffer { }
    public class City { }
    public class Getcity { }
    public class Ads { }
    /// <summary>
    /// Ads1 is a separate type from Ads, so neither can be passed where the other is expected, even
    /// though both are empty.
    /// </summary>
    public class Ads1 { }
    public class Createoffer { }
    public class Addphotosucess { }
    public class Videoresultinformation { }
    public class ProfileVideos { }
    public class Addresult { }
    public class Stateslist { }
    public class AddDynamic { }
    public class DynamicFieldsAdd { }
    public class LocalityAreaListPreview { }
    public class Resultedit { }
    public class AdPreview { }
    public class Addsucess { }
    public class Getregistration { }
    public class Budget_Categories { }
    public class Currency { }
    public class Notread { }
    public class Notintrsucess { }
    public class ReplaceMobileNumber { }
}
