// The replacement backend: the in-memory stand-in for the app's backend server. An ASP.NET Core
// minimal API that the text host (stubs/Phone) and the tests start in-process on a loopback
// address; Commonsettings.ServicesAPI, LoginAPI and CallAPI point at it. Routes are in Routes.cs.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelroMex.Server
{
    public class BackendServer : IDisposable
    {
        readonly string seedFile;

        public BackendServer(string seedFile = null)
        {
            this.seedFile = seedFile ?? Store.DefaultSeedFile;
            Reset();
        }

        /// <summary>The in-memory data the endpoints work on (lock it while using it).</summary>
        public Store Data { get; private set; }

        /// <summary>Puts the data back as seeded (tests call it between tests).</summary>
        public void Reset() => Data = Store.Load(seedFile);

        /// <summary>The started web application; null before Start and after Stop.</summary>
        public WebApplication App { get; private set; }

        /// <summary>Starts listening on url (e.g. http://127.0.0.1:5000) and returns the started application.</summary>
        public WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(BackendServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            // Keep the models' own field names (the default would camel-case them).
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);

            var app = builder.Build();
            Routes.Map(app, this);

            // Started off the caller's thread: the caller may be the app's UI loop.
            Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
            App = app;
            return app;
        }

        public void Stop()
        {
            var app = App;
            if (app == null) return;
            App = null;
            Task.Run(async () => { await app.StopAsync(); await app.DisposeAsync(); }).GetAwaiter().GetResult();
        }

        public void Dispose() => Stop();
    }
}
