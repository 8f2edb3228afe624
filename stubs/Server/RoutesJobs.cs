// The replacement backend's endpoints for new and missed jobs and a job's detail.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        static void MapJobs(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
        }
    }
}
