// The replacement backend's endpoints for executives, campaigns and the profile.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        static void MapAccount(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
        }
    }
}
