// The replacement backend's endpoints for search: cities and tags.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    /// <summary>A city the city box suggests; citystatecodeurl is the key a search hands on (newcityurl).</summary>
    public class City
    {
        public string city { get; set; }
        public string statecode { get; set; }
        public string country { get; set; }
        public string citystatecodeurl { get; set; }
    }

    public partial class Store
    {
        public List<City> cities { get; set; } = new List<City>();

        /// <summary>The services the given leads asked for, each with its id: its place among the services of all leads, in the order they are first named, from 1.</summary>
        public List<(string contentid, string tag)> ServiceTags(IEnumerable<Lead> of)
        {
            var all = leads.OrderBy(l => l.contentid).SelectMany(TagsOf).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var wanted = of.SelectMany(TagsOf).ToList();
            return all.Select((tag, i) => ((i + 1).ToString(), tag)).Where(t => wanted.Contains(t.tag, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>The services a lead asked for: its primarytag and leaftags (its tag is the place, e.g. "Kitchen").</summary>
        public static IEnumerable<string> TagsOf(Lead l) =>
            new[] { l.primarytag }.Concat(l.leaftags ?? new List<string>()).Where(t => !string.IsNullOrEmpty(t));
    }

    static partial class Routes
    {
        static void MapSearch(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // ILead.Getcityajax (base LoginAPI): the seeded cities whose "city, statecode" holds the
            // term (any case), those starting with it first; none (or no term) gives no rows at all.
            app.MapGet("/techjobsapi.aspx", (HttpRequest request) =>
            {
                if (request.Query["type"].ToString() != "searchcity") return Results.NotFound();
                var term = request.Query["term"].ToString().Trim();
                var country = request.Query["country"].ToString();
                var data = server.Data;
                lock (data)
                {
                    var rows = data.cities
                        .Where(c => term != "" && (c.city + ", " + c.statecode).IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Where(c => country == "all" || string.Equals(c.country, country, StringComparison.OrdinalIgnoreCase))
                        .OrderBy(c => c.city.StartsWith(term, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(c => c.city).ThenBy(c => c.statecode)
                        .Select(c => new { c.city, c.statecode, c.country, c.citystatecodeurl }).ToList();
                    return Results.Json(new { ROW_DS = rows.Count == 0 ? null : rows });
                }
            });

            // ILead.Gettags: the services asked for in the listing's leads, by name.
            bizGet["gettags"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var tags = data.ServiceTags(data.leads.Where(l => l.adid == q["adid"]));
                    return Results.Json(new { ROW_DATA = tags.OrderBy(t => t.tag).Select(t => new { t.tag, t.contentid }).ToList() });
                }
            };
        }
    }
}
