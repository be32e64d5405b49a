// Stand-in for the client's server (not the product's server). It serves the built Blazor client
// and answers the client's requests (shared/server-requests.md) from seed.json and memory.
//
// Start: dotnet run --project stubs/Server   (listens on http://127.0.0.1:5000, and with https on
// localhost:44358 for the energy service).
// Settings (command line --Key=value, environment StandIn__Key, or appsettings):
//   urls                          addresses for the app (default http://127.0.0.1:5000)
//   StandIn:Https                 false turns the https ports off (default true)
//   StandIn:HttpsPorts            default "44358"
//   StandIn:Seed                  path of the seed file (default seed.json beside the program)
//   StandIn:ClientOrigins         origins allowed by CORS (default http://127.0.0.1:5000,http://localhost:5000)
//   StandIn:SessionCookie         name of the session cookie (default standin_session)
//   StandIn:SessionCookieHttpOnly default true
//   StandIn:TenancyPlaces         the tenancy search's place filter: areas, municipalities or cities (default areas)
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Beboerweb.StandInServer;
using Microsoft.AspNetCore.Server.Kestrel.Core;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning); // keeps the "MAIL to" lines easy to find
builder.WebHost.UseStaticWebAssets();

builder.Services.AddSingleton(_ =>
{
    var store = Store.Load(config["StandIn:Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
    store.CookieName = config["StandIn:SessionCookie"] ?? store.CookieName;
    store.CookieHttpOnly = config.GetValue("StandIn:SessionCookieHttpOnly", true);
    store.TenancyPlaces = config["StandIn:TenancyPlaces"] ?? store.TenancyPlaces;
    return store;
});

var origins = (config["StandIn:ClientOrigins"] ?? "http://127.0.0.1:5000,http://localhost:5000")
    .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.WithOrigins(origins).AllowAnyHeader().AllowAnyMethod().AllowCredentials()));

// Used only when Kestrel runs; a test host (TestServer) never asks for these options.
builder.WebHost.ConfigureKestrel((ctx, kestrel) =>
{
    X509Certificate2 cert = null;
    X509Certificate2 Cert() => cert ??= SelfSignedCertificate();
    var urls = ctx.Configuration["urls"];
    foreach (var raw in (string.IsNullOrWhiteSpace(urls) ? "http://127.0.0.1:5000" : urls).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
    {
        var uri = new Uri(raw.Replace("://*", "://0.0.0.0").Replace("://+", "://0.0.0.0"));
        Action<ListenOptions> https = uri.Scheme == "https" ? l => l.UseHttps(Cert()) : _ => { };
        if (uri.Host == "localhost") kestrel.ListenLocalhost(uri.Port, https);
        else if (uri.Host == "0.0.0.0") kestrel.ListenAnyIP(uri.Port, https);
        else kestrel.Listen(IPAddress.Parse(uri.Host.Trim('[', ']')), uri.Port, https);
    }
    if (ctx.Configuration.GetValue("StandIn:Https", true))
    {
        foreach (var port in (ctx.Configuration["StandIn:HttpsPorts"] ?? "44358").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            kestrel.ListenLocalhost(int.Parse(port), l => l.UseHttps(Cert()));
    }
});

var app = builder.Build();
app.Services.GetRequiredService<Store>(); // read seed.json now, so a broken seed stops the start

// The client spells /n/ paths in several casings and sometimes with "//": collapse and lower-case.
app.Use((ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "";
    while (path.Contains("//")) path = path.Replace("//", "/");
    if (path.StartsWith("/n/", StringComparison.OrdinalIgnoreCase)) path = path.ToLowerInvariant();
    ctx.Request.Path = path;
    return next();
});
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseRouting();
app.UseCors();

AccountEndpoints.Map(app);
NemLejeEndpoints.Map(app);
ApiEndpoints.Map(app);
OutsideEndpoints.Map(app);

app.MapFallbackToFile("index.html");
app.Run();

static X509Certificate2 SelfSignedCertificate()
{
    using var rsa = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var san = new SubjectAlternativeNameBuilder();
    san.AddDnsName("localhost");
    san.AddIpAddress(IPAddress.Loopback);
    san.AddIpAddress(IPAddress.IPv6Loopback);
    request.CertificateExtensions.Add(san.Build());
    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
    request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
}

public partial class Program { }
