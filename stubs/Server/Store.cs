// The replacement backend's data: the in-memory stand-in for the app's backend database, seeded
// from seed.json beside the assembly. Field names and types follow the app's models (strings stay
// strings), so records can be written back as they are. Callers lock the store while they use it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace VelroMex.Server
{
    public class User
    {
        public string useremail { get; set; }
        public string password { get; set; }
        public string username { get; set; }
        public string mobileno { get; set; }
        public string countrycode { get; set; }
        public string pid { get; set; }
        public string guserid { get; set; }
        public string execemail { get; set; }
        public string mobileverified { get; set; }
        public string streetname { get; set; }
        public string profileimgurl { get; set; }
    }

    public class Listing
    {
        public string adid { get; set; }
        public string email { get; set; }
        public string title { get; set; }
        public string primarytag { get; set; }
        public string city { get; set; }
        public string primestatus { get; set; }
        public int adstatus { get; set; }
    }

    /// <summary>A device that a user's app reported (NRIEmaillockingStatus).</summary>
    public class Device
    {
        public string username { get; set; }
        public string deviceid { get; set; }
        public string devicename { get; set; }
    }

    public partial class Store
    {
        public List<User> users { get; set; } = new List<User>();
        public List<Listing> listings { get; set; } = new List<Listing>();
        public List<Device> devices { get; set; } = new List<Device>();
        public List<Lead> leads { get; set; } = new List<Lead>();

        public static string DefaultSeedFile => Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "seed.json");

        public static Store Load(string seedFile)
        {
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(seedFile), options);
        }

        public User FindUser(string email) =>
            users.FirstOrDefault(u => string.Equals(u.useremail, email, System.StringComparison.OrdinalIgnoreCase));

        public Lead FindLead(string contentid) => leads.FirstOrDefault(l => l.contentid.ToString() == contentid);
    }

    /// <summary>
    /// A customer's response (lead) on one of a user's listings; each area's file adds the fields
    /// its endpoints need (partial). The endpoints write it out in each reply model's own types.
    /// </summary>
    public partial class Lead
    {
        public int contentid { get; set; }
        public string adid { get; set; }
        public int resptype { get; set; }
        public string responsetype { get; set; }
        public string contactname { get; set; }
        public string email { get; set; }
        public string mobileno { get; set; }
        public string countrycode { get; set; }
        public string city { get; set; }
        public string statecode { get; set; }
        public string primarytag { get; set; }
        public string title { get; set; }
        public string shortdesc { get; set; }
        public System.DateTime crdate { get; set; }
        public string responseread { get; set; }
        public int bookmarkstatus { get; set; }
        public int callattempted { get; set; }
        public int replytorespflag { get; set; }
        public int completedflag { get; set; }
        public int feedbackdelivered { get; set; }
        public int servicedelivered { get; set; }
        public int adshourflag { get; set; }
        public int iscallconnect { get; set; }
        public string feedback { get; set; }
    }
}
