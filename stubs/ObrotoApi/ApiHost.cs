// Stand-in for the hosting of Obroto's web API: starts the replacement on a free 127.0.0.1 port, routes /.../api/{controller}/{action} and serves uploaded files.
using System.Net;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Newtonsoft.Json.Linq;

namespace ObrotoApi
{
    public static class ApiHost
    {
        static WebApplication app;
        internal static Store Db;
        static readonly object gate = new object();

        /// <summary>Base URL of the running API, e.g. "http://127.0.0.1:5123/".</summary>
        public static string BaseUrl { get; private set; }
        /// <summary>Value for Constants.WebServiceUrl (env OBROTO_WEBSERVICE_URL); the client appends "/api/...".</summary>
        public static string WebServiceUrl => BaseUrl == null ? null : BaseUrl + "webapi";
        /// <summary>Value for Constants.WebURIPath (env OBROTO_WEBURI_PATH); files are served under it as {Directory}/{folder}/{name}.</summary>
        public static string WebURIPath => BaseUrl == null ? null : BaseUrl + "files/";
        /// <summary>Mails, questions and crash reports the API received (newest last).</summary>
        public static IReadOnlyList<string> Log => Db?.Log;

        /// <summary>Starts the API on a free 127.0.0.1 port with a fresh store from seed.json; returns the base URL.</summary>
        public static string Start(string seedPath = null)
        {
            Stop();
            Db = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ApplicationName = typeof(ApiHost).Assembly.GetName().Name, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0));
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            app = builder.Build();
            app.Run(Handle);
            Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
            var address = app.Services.GetRequiredService<Microsoft.AspNetCore.Hosting.Server.IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            BaseUrl = "http://127.0.0.1:" + new Uri(address).Port + "/";
            Environment.SetEnvironmentVariable("OBROTO_WEBSERVICE_URL", WebServiceUrl);
            Environment.SetEnvironmentVariable("OBROTO_WEBURI_PATH", WebURIPath);
            return BaseUrl;
        }

        public static void Stop()
        {
            if (app == null) return;
            var running = app;
            Task.Run(async () => { await running.StopAsync(); await running.DisposeAsync(); }).GetAwaiter().GetResult();
            app = null; BaseUrl = null;
        }

        static async Task Handle(HttpContext ctx)
        {
            var path = ctx.Request.Path.Value ?? "";
            Res res;
            if (path.StartsWith("/files/", StringComparison.OrdinalIgnoreCase))
            {
                byte[] bytes;
                lock (gate) Db.Files.TryGetValue(Uri.UnescapeDataString(path.Substring(7)), out bytes);
                if (bytes == null) { ctx.Response.StatusCode = 404; return; }
                var ext = Path.GetExtension(path).ToLowerInvariant();
                ctx.Response.ContentType = ext == ".png" ? "image/png" : ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : ext == ".pdf" ? "application/pdf" : "application/octet-stream";
                await ctx.Response.Body.WriteAsync(bytes);
                return;
            }
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            int api = Array.FindIndex(parts, p => p.Equals("api", StringComparison.OrdinalIgnoreCase));
            var action = api >= 0 && parts.Length > api + 2 ? parts[api + 2] : null;
            string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            JToken body = null;
            try { if (!string.IsNullOrWhiteSpace(text)) body = JToken.Parse(text); } catch { body = null; }
            if (action == null || !Endpoints.Actions.TryGetValue(action, out var handler))
                res = new Res(404, "{\"Message\":\"No HTTP resource was found that matches the request URI '" + path.Replace("\"", "") + "'.\"}");
            else
            {
                var req = new Req { Query = ctx.Request.Query, Body = body };
                try { lock (gate) res = handler(req); }
                catch (Exception ex) { res = new Res(500, Newtonsoft.Json.JsonConvert.SerializeObject(new { Message = "An error has occurred.", ExceptionMessage = ex.Message })); }
            }
            ctx.Response.StatusCode = res.Status;
            ctx.Response.ContentType = res.ContentType;
            await ctx.Response.WriteAsync(res.Body);
        }
    }

    /// <summary>Leaves Ctrl+C and SIGTERM to the hosting process (the phone, the tests or Program).</summary>
    class QuietLifetime : IHostLifetime
    {
        /// <summary>
        /// Unlike ASP.NET Core's default ConsoleLifetime, which registers Ctrl+C and SIGTERM
        /// handlers in WaitForStartAsync and stops the application when they fire, this returns at
        /// once and registers nothing, so the server keeps running until ApiHost.Stop is called.
        /// </summary>
        public Task WaitForStartAsync(CancellationToken token) => Task.CompletedTask;
        public Task StopAsync(CancellationToken token) => Task.CompletedTask;
    }
}
