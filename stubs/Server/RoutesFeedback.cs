// The replacement backend's endpoints for lead feedback and service delivered.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        static void MapFeedback(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
        }
    }
}
