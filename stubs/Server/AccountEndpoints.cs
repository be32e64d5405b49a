// Stand-in for the client's server (not the product's server): sign-in, the user's own data
// (profile, memberships, consents), mails, and the small same-origin resources (/settings,
// /translation, /tenantresource, /allowedgroups, /encrypter, /externalview).
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.NemLeje;
using static Beboerweb.StandInServer.Req;

namespace Beboerweb.StandInServer;

public static class AccountEndpoints
{
    private const string P = "/n/directproviders/";

    public static void Map(WebApplication app)
    {
        var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("StandIn.Mail");

        app.MapMethods(P + "userhandlerintranet.ashx", new[] { "GET", "POST" }, async (HttpContext ctx, Store s) =>
        {
            if (ctx.Request.HasFormContentType) await ctx.Request.ReadFormAsync();
            lock (s.Gate)
            {
                var action = ctx.Q("action").ToLowerInvariant();
                var user = s.CurrentUser(ctx);
                switch (action)
                {
                    case "login": return Json(Login(ctx, s));
                    case "consentsandinfo": return Json(s.ConsentInfo(user));
                    case "getpbsinfo": return Json(user?.Pbs ?? new());
                }
                var session = s.CurrentSession(ctx);
                return Json(user == null ? Store.NotSignedIn() : s.Container(user, session.Token));
            }
        });

        app.MapMethods(P + "userhandler.ashx", new[] { "GET", "POST" }, async (HttpContext ctx, Store s) =>
        {
            if (ctx.Request.HasFormContentType) await ctx.Request.ReadFormAsync();
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                var action = ctx.Q("action").ToLowerInvariant();
                if (action == "updateuser")
                {
                    if (user == null) return Results.Unauthorized();
                    if (Field(ctx, "password") is { } pw)
                    {
                        if (pw.Length < 8) return Results.BadRequest("Password too short");
                        user.Password = pw;
                    }
                    if (ctx.Has("cpr"))
                    {
                        var cpr = ctx.Q("cpr").Trim();
                        if (!Regex.IsMatch(cpr, @"^\d{6}-?\d{4}$")) return Results.BadRequest("Invalid CPR");
                        cpr = cpr.Replace("-", ""); // kept as 10 digits: the consent page counts a CPR only at length 10
                        if (user.Member != null) user.Member.CprNo = cpr;
                        if (user.Tenant != null) user.Tenant.CprNo = cpr;
                    }
                    var email = ctx.Q("email").Trim();
                    if (email.Length > 0 && s.Data.Users.All(u => u == user || !string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    {
                        user.Email = email;
                        if (user.Tenant != null) user.Tenant.Email = email;
                    }
                    if (ctx.Q("homephone").Trim() is { Length: > 0 } home) { user.Phone = home; if (user.Tenant != null) user.Tenant.HomePhone = home; }
                    if (ctx.Q("mobilephone").Trim() is { Length: > 0 } mobile) { user.MobilePhone = mobile; if (user.Tenant != null) user.Tenant.MobilePhone = mobile; }
                    if (ctx.Has("address") || ctx.Has("postalcodecity") || ctx.Has("coaddress"))
                    {
                        user.Member ??= new Member();
                        if (ctx.Has("address")) user.Member.Address = ctx.Q("address");
                        if (ctx.Has("coaddress")) user.Member.CoAddress = ctx.Q("coaddress");
                        if (ctx.Has("postalcodecity")) user.Member.PostalCodeCity = ctx.Q("postalcodecity");
                        if (!user.IsTenant) { user.Address = user.Member.Address; user.ZipCity = user.Member.PostalCodeCity; }
                    }
                }
                else if (action == "changestatus")
                {
                    if (user == null) return Results.Unauthorized();
                    var ms = user.Memberships.FirstOrDefault(m => m.CompanyNo == ctx.Int("companyno") && m.TenancyType == ctx.Int("tenancytype"));
                    if (ms != null) ms.Status = ms.Status == "0" ? "1" : "0";
                }
                return Json(s.Wrapper(user));
            }
        });

        app.MapGet(P + "userrenewpassword.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.UserByEmail(ctx.Q("email"));
                if (user == null) return Json(new SendEGLoginResult { emailSent = false, error = "no user" });
                var token = s.IssueMailToken(user);
                var loginMail = ctx.Q("uselogintemplate") == "true";
                var link = Store.Origin(ctx) + (loginMail ? "/login/" : "/RenewPassword/") + token;
                var template = ctx.Has("templatename") ? ctx.Q("templatename") : ctx.Has("lngprefix") ? "renewpassword" + ctx.Q("lngprefix") : loginMail ? "loginmail" : "renewpassword";
                s.Mail(log, user.Email, loginMail ? "Log ind på beboerwebben" : "Ny adgangskode",
                    $"Kære {user.Name}. Brug linket herunder. Det virker i 24 timer. (skabelon: {template})", link);
                return Json(new SendEGLoginResult { emailSent = true, error = null });
            }
        });

        app.MapGet(P + "userfirsttimeloginmailing.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var email = ctx.Q("email").Trim();
                if (email.Length == 0) return Json(new SendEGLoginResult { emailSent = false, error = "missing email" });
                var body = $"Anmodning om første login fra {ctx.Q("name")}, {ctx.Q("address")}, {ctx.Q("zipcity")}; telefon {ctx.Q("phone")}; " +
                           $"lejemål {ctx.Q("rentalno")}; fødselsdag {ctx.Q("birthday")}; e-mail {email}; skabelon {ctx.Q("templatename")}";
                var user = s.UserByEmail(email);
                var link = user == null ? null : Store.Origin(ctx) + "/login/" + s.IssueMailToken(user);
                s.Mail(log, "udlejning@example.com", "Anmodning om første login", body, link);
                return Json(new SendEGLoginResult { emailSent = true, error = null });
            }
        });

        app.MapGet(P + "userexists.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var u = s.UserByEmail(ctx.Q("email"));
                return Json(new UserExistResponse
                {
                    userexists = u != null, tenant = u?.IsTenant ?? false, menber = u?.IsMember ?? false,
                    departmentboardmember = u?.IsDepartmentBoardMember ?? false, companyboardmember = u?.IsCompanyBoardMember ?? false
                });
            }
        });

        app.MapGet(P + "consenthandler.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                if (ctx.Q("action").ToLowerInvariant() != "update") return Json(user?.Consents ?? new());
                if (user == null) return Json(new ConsentSaveReply { method = "update", success = false, msg = "Ikke logget ind" });
                var consent = user.Consents.FirstOrDefault(c => c.guid == ctx.Q("guid"));
                var reply = consent?.replies.FirstOrDefault(r => r.replycode == ctx.Q("replytotype"));
                var answer = ctx.Int("reply") ?? 0;
                if (reply == null || (answer != 3 && answer != 4))
                    return Json(new ConsentSaveReply { method = "update", success = false, msg = "Ukendt samtykke eller svar" });
                if (answer == 3)
                {
                    var code = reply.replycode.ToUpperInvariant();
                    string refusal = null;
                    if (code.Contains("SMS") && string.IsNullOrWhiteSpace(user.MobilePhone))
                        refusal = $"Interessent {user.InternetNo} har ikke mobilnummer udfyldt og kan derfor ikke svare ja til SMS";
                    else if (code.Contains("MAIL") && string.IsNullOrWhiteSpace(user.Email))
                        refusal = $"Interessent {user.InternetNo} har ikke email udfyldt og kan derfor ikke svare ja til {consent.title}";
                    else if (consent.consentDefRaw?.Type == 2 && !s.ConsentInfo(user).hasCpr)
                        refusal = $"Interessent {user.InternetNo} har ikke fuldt CPR-nummer udfyldt og kan derfor ikke svare ja til dette samtykke";
                    if (refusal != null) return Json(new ConsentSaveReply { method = "update", success = false, msg = refusal });
                }
                reply.reply = answer;
                consent.isAnswered = consent.replies.All(r => r.reply != 2);
                return Json(new ConsentSaveReply { method = "update", success = true, msg = "Svaret er gemt" });
            }
        });

        app.MapGet("/settings", (Store s) => { lock (s.Gate) return Json(s.Data.Settings); });
        app.MapGet("/allowedgroups", (Store s) => Json(s.Data.AllowedGroups));
        app.MapGet("/tenantresource", (HttpContext ctx, Store s) => Json(new BasicElteviaTenant
        {
            ApiKeyName = s.Data.TenantResource.ApiKeyName, CustomerName = s.Data.TenantResource.CustomerName,
            NemlejeBackendUrl = s.Data.TenantResource.NemlejeBackendUrl ?? Store.Origin(ctx) + "/n/"
        }));

        app.MapGet("/translation/{language}", (string language) =>
        {
            var file = language.ToUpperInvariant() switch
            {
                "EN" or "UK" or "ENGLISH" or "EN-US" or "EN-GB" => "EN",
                _ => "DA" // DA, DK, DANISH, and GR/GREENLANDIC (no Greenlandic file exists)
            };
            var path = Path.Combine(AppContext.BaseDirectory, "Translations", file + ".json");
            return Results.Text(System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : "{}", "application/json", Encoding.UTF8);
        });

        // The client keeps the signed-in user in session storage through these two; plain base64.
        app.MapPost("/encrypter/encrypt", async (HttpContext ctx) =>
        {
            using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            return Json(Convert.ToBase64String(Encoding.UTF8.GetBytes(await reader.ReadToEndAsync())));
        });
        app.MapPost("/encrypter/decrypt", async (HttpContext ctx) =>
        {
            try
            {
                var text = await JsonSerializer.DeserializeAsync<string>(ctx.Request.Body);
                return Results.Text(Encoding.UTF8.GetString(Convert.FromBase64String(text ?? "")), "application/json", Encoding.UTF8);
            }
            catch (Exception e) when (e is FormatException or JsonException)
            {
                return Results.BadRequest("Not a value this stand-in encrypted");
            }
        });

        // A custom page: the template from seed.json with {{Path.To.Value}} filled from the posted data.
        app.MapPost("/externalview/{directory}/{template}", async (string template, HttpContext ctx, Store s) =>
        {
            if (!s.Data.CustomPages.TryGetValue(template, out var html)) return Results.NotFound();
            using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
            JsonNode data = null;
            try { data = JsonNode.Parse(await reader.ReadToEndAsync()); } catch (JsonException) { }
            var filled = Regex.Replace(html, @"\{\{\s*([\w\.\[\]]+)\s*\}\}", m =>
            {
                JsonNode node = data;
                foreach (var part in m.Groups[1].Value.Split('.'))
                {
                    var name = Regex.Match(part, @"^\w+").Value;
                    node = node is JsonObject o ? o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value : null;
                    var index = Regex.Match(part, @"\[(\d+)\]");
                    if (index.Success) node = node is JsonArray a && int.Parse(index.Groups[1].Value) < a.Count ? a[int.Parse(index.Groups[1].Value)] : null;
                }
                return System.Net.WebUtility.HtmlEncode(node is JsonValue v ? v.ToString() : "");
            });
            return Results.Content(filled, "text/html", Encoding.UTF8);
        });
    }

    /// <summary>A value from the posted form or else the query (an .ashx handler's Request[key] reads both); null when neither has it.</summary>
    private static string Field(HttpContext ctx, string key) =>
        ctx.Request.HasFormContentType && ctx.Request.Form.TryGetValue(key, out var value) ? value.ToString() : ctx.Has(key) ? ctx.Q(key) : null;

    private static EgUserContainer Login(HttpContext ctx, Store s)
    {
        var name = Field(ctx, "user") ?? "";
        var password = Field(ctx, "password") ?? "";
        SeedUser user = null;
        string token = null;
        if (name == "tokenLogin")
        {
            if (s.MailTokens.TryGetValue(password, out var mt) && mt.Expires > DateTime.UtcNow) user = s.User(mt.UserId);
        }
        else if (name == "relogin")
        {
            if (s.Tokens.TryGetValue(password, out var id)) { user = s.User(id); token = password; }
        }
        else
        {
            var candidate = Regex.IsMatch(name, @"^\d+$") ? s.UserByInternetNo(name) : s.UserByEmail(name);
            if (candidate != null && candidate.Password == password) user = candidate;
        }
        return user == null ? Store.NotSignedIn() : s.SignIn(ctx, user, token);
    }
}
