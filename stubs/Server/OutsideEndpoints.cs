// Stand-in for the client's server (not the product's server): the outside services the client
// calls by absolute URL (shared/server-requests.md §5), answered at their paths: the energy
// service, the activity calendar file, form-to-PDF, offer signing, KeepFocus and the BA probe.
using System.Globalization;
using System.Text;
using System.Text.Json;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.Energy;
using Beboerweb.Shared.Models.MiscObjects;
using Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration;
using Beboerweb.Shared.Models.NemLeje.PenneoIntegration;
using static Beboerweb.StandInServer.Req;

namespace Beboerweb.StandInServer;

/// <summary>
/// Answers the outside services' routes from the shared Store: Map registers them on the app, reads
/// seed data from s.Data and settings from s.Setting, and writes the generated PDFs and KeepFocus
/// keys into Store collections under the s.Gate lock. The energy routes build readings from each
/// seed meter's Daily list, dating its last entry today, and get no readings when the org segment
/// differs from the tenant's ApiKeyName, ignoring case. The KeepFocus calls depend on order. Login
/// adds an API key, and lease_periods and cards/user_keys both require it in the Api-Key header.
/// cards/user_keys finds a user key only for a company-department-tenancy triple that lease_periods
/// registered earlier.
/// </summary>
public static class OutsideEndpoints
{
    public static void Map(WebApplication app)
    {
        MapEnergy(app);

        app.MapGet("/api/activity/ics/{id:int}", (int id, Store s) => Calendar(s, id));

        // Form-to-PDF: the posted case as a PDF; PenneoUrl points at that PDF (no signing here).
        app.MapPost("/handlers/form2pdf.ashx", async (HttpContext ctx, Store s) =>
        {
            var c = await ctx.Request.ReadFromJsonAsync<Case>(Store.Json);
            if (c == null || ctx.Q("action") != "case2pdf") return Json(new FormToPdf { Success = false, Messages = new[] { "Ingen sag" } });
            var text = new StringBuilder($"{c.Title}\nSag {c.Id}, {c.FullName}, {c.Address} {c.ZipPostalCode}\n\n{c.Text}\n");
            foreach (var f in c.FormMetaData?.Fields ?? new()) text.Append($"\n{f.Name ?? f.SystemName}: {f.Value}");
            var path = $"/files/pdf/{ctx.Q("customer")}-case-{c.Id}.pdf";
            lock (s.Gate) s.Files[path] = new StoredFile(Path.GetFileName(path), "application/pdf", Pdf.Make("Sag " + c.Id, text.ToString()));
            var url = Store.Origin(ctx) + "/m" + path;
            return Json(new FormToPdf { Success = true, PdfUrl = url, PdfPath = path, Messages = Array.Empty<string>(), PenneoUrl = ctx.Q("skipsigning") == "true" ? null : url });
        });

        // Offer signing: one signing link per signer; "signing" leads straight to the success URL.
        app.MapPost("/api/NemlejeServices/{apiKey}/NemlejeOfferAccept", async (string apiKey, HttpContext ctx, Store s) =>
        {
            var request = await JsonSerializer.DeserializeAsync<OfferSignCreateRequest>(ctx.Request.Body, Store.Json);
            if (request?.Signers == null || !string.Equals(apiKey, s.Data.TenantResource.ApiKeyName, StringComparison.OrdinalIgnoreCase))
                return Json(new List<SignerInformation>());
            foreach (var signer in request.Signers)
            {
                signer.SigningLink = request.offerSignSuccessUrl;
                signer.SuccessUrl = request.offerSignSuccessUrl;
                signer.FailureUrl = request.offerSignFailUrl;
            }
            return Json(request.Signers);
        });

        MapKeepFocus(app);

        // The BA consumption portal probe: 200 only for the configured BA customer.
        app.MapGet("/ba/{customer}/mitforbrug", (string customer, HttpContext ctx, Store s) =>
            !string.IsNullOrEmpty(s.Setting("BAcustomerName")) && customer == s.Setting("BAcustomerName") && ctx.Q("key").Length > 0
                ? Results.Ok() : Results.NotFound());
    }

    public static IResult Calendar(Store s, int id)
    {
        var a = s.Data.Activities.FirstOrDefault(x => x.ID == id);
        if (a == null) return Results.NotFound();
        DateTime Parse(string text, DateTime fallback) => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : fallback;
        var start = Parse(a.StartDate, a.ActiveFrom);
        var end = Parse(a.EndDate, start.AddHours(2));
        string Esc(string t) => (t ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");
        var about = System.Text.RegularExpressions.Regex.Replace(a.About ?? "", "<[^>]+>", " ");
        var ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Stand-in//Beboerweb//DA\r\nBEGIN:VEVENT\r\n" +
                  $"UID:activity-{a.ID}@standin\r\nDTSTAMP:{DateTime.UtcNow:yyyyMMdd'T'HHmmss'Z'}\r\n" +
                  $"DTSTART:{start:yyyyMMdd'T'HHmmss}\r\nDTEND:{end:yyyyMMdd'T'HHmmss}\r\n" +
                  $"SUMMARY:{Esc(a.Title)}\r\nLOCATION:{Esc(a.Place?.AddressAndType)}\r\nDESCRIPTION:{Esc(about.Trim())}\r\n" +
                  "END:VEVENT\r\nEND:VCALENDAR\r\n";
        return Results.File(Encoding.UTF8.GetBytes(ics), "text/calendar", $"aktivitet-{a.ID}.ics");
    }

    // ----- energy -----

    private record Reading(SeedMeter Meter, DateTime Day, double Use);

    private static List<Reading> Readings(Store s, string org, string key) =>
        !string.Equals(org, s.Data.TenantResource.ApiKeyName, StringComparison.OrdinalIgnoreCase) ? new()
            : s.Data.Meters.Where(m => m.Key == key)
                .SelectMany(m => m.Daily.Select((v, i) => new Reading(m, DateTime.Today.AddDays(i - (m.Daily.Count - 1)), v))).ToList();

    private static void MapEnergy(WebApplication app)
    {
        app.MapGet("/api/Import/{org}/{key}", (string org, string key, Store s) =>
            Json(new EnergyImportResponse { status = Readings(s, org, key).Any() ? "ready" : "nodata" }));

        app.MapGet("/api/Values/{org}/{key}", (string org, string key, Store s) =>
        {
            var readings = Readings(s, org, key);
            var today = DateTime.Today;
            double Sum(string type, int fromDaysAgo, int toDaysAgo) =>
                readings.Where(r => r.Meter.Type == type && r.Day > today.AddDays(-fromDaysAgo) && r.Day <= today.AddDays(-toDaysAgo)).Sum(r => r.Use);
            return Json(new CommonOverview
            {
                organisation = org, tenancyid = key,
                meters = readings.GroupBy(r => r.Meter).Select(g => new CommonMeter { id = g.Key.MeterId, type = g.Key.Type, count = g.Count() }).ToList(),
                Resumes = readings.Select(r => r.Meter).Distinct().GroupBy(m => m.Type).Select(g => new EnergyTypeResumeListEntry
                {
                    Type = g.Key, unit = g.First().Unit, Link = "/energy/week/" + g.Key,
                    WeekValue = (decimal)Math.Round(Sum(g.Key, 7, 0), 2), WeekValueCompare = (decimal)Math.Round(Sum(g.Key, 14, 7), 2)
                }).ToList()
            });
        });

        app.MapGet("/api/Values/{org}/{key}/{date}/{interval}/{type}/{meterid?}", (string org, string key, string date, string interval, string type, string meterid, Store s) =>
        {
            if (!DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) return Results.BadRequest("date");
            var readings = Readings(s, org, key).Where(r => r.Meter.Type.Equals(type, StringComparison.OrdinalIgnoreCase)).ToList();
            var meters = readings.Select(r => r.Meter).Distinct().ToList();
            if (!string.IsNullOrEmpty(meterid)) readings = readings.Where(r => r.Meter.MeterId == meterid).ToList();
            // Buckets: days of the week ending on the date, days of its month, or months of its year.
            (DateTime from, DateTime to, bool monthly, string text) Period(int back) => interval switch
            {
                "month" => (new DateTime(day.Year, day.Month, 1).AddMonths(-back), new DateTime(day.Year, day.Month, 1).AddMonths(1 - back), false,
                            new DateTime(day.Year, day.Month, 1).AddMonths(-back).ToString("MMMM yyyy", Store.Da)),
                "year" => (new DateTime(day.Year - back, 1, 1), new DateTime(day.Year - back + 1, 1, 1), true, (day.Year - back).ToString()),
                _ => (day.AddDays(-6 - 7 * back), day.AddDays(1 - 7 * back), false,
                      $"Uge {ISOWeek.GetWeekOfYear(day.AddDays(-7 * back))} {ISOWeek.GetYear(day.AddDays(-7 * back))}")
            };
            List<CommonValue> Values((DateTime from, DateTime to, bool monthly, string text) p)
            {
                var list = new List<CommonValue>();
                for (var d = p.from; d < p.to; d = p.monthly ? d.AddMonths(1) : d.AddDays(1))
                {
                    var next = p.monthly ? d.AddMonths(1) : d.AddDays(1);
                    list.Add(new CommonValue { datetime = d, value = Math.Round(readings.Where(r => r.Day >= d && r.Day < next).Sum(r => r.Use), 3) });
                }
                return list;
            }
            var now = Period(0);
            var before = Period(1);
            var raw = new List<RawValue>();
            foreach (var m in readings.GroupBy(r => r.Meter))
            {
                double total = 1000;
                foreach (var r in m.OrderBy(r => r.Day))
                {
                    total += r.Use;
                    if (r.Day >= now.from && r.Day < now.to)
                        raw.Add(new RawValue { MeasuredAt = r.Day.AddDays(1), Value = Math.Round(total, 3), CorrectedValue = Math.Round(total, 3), MeasurementID = raw.Count + 1 });
                }
            }
            return Json(new CommonValueSet
            {
                description = $"{type} {now.text}", descriptionCompare = $"{type} {before.text}",
                unit = meters.FirstOrDefault()?.Unit ?? "", values = Values(now), valuesCompare = Values(before), valuesRaw = raw,
                MeterIDs = meters.Select(m => m.MeterId).ToList(),
                meterLinks = meters.Select(m => $"/energy/{interval}/{type}/{m.MeterId}").ToList()
            });
        });
    }

    // ----- KeepFocus -----

    private static void MapKeepFocus(WebApplication app)
    {
        const string Kf = "/api/energy_guard/v2";
        app.MapPost(Kf + "/login", async (HttpContext ctx, Store s) =>
        {
            var login = await JsonSerializer.DeserializeAsync<KeepFokusApiKeyRequest>(ctx.Request.Body, Store.Json);
            var ok = login != null && !string.IsNullOrEmpty(login.username) && login.username == s.Setting("UsernameKF") && login.password == s.Setting("PasswordKF");
            if (!ok) return Json(new KeepFokusApiKeyInfo { ver = "2", status_code = 401, info = "wrong username or password" });
            var key = Store.NewToken();
            lock (s.Gate) s.KeepFocusKeys.Add(key);
            return Json(new KeepFokusApiKeyInfo
            {
                ver = "2", status_code = 0, info = "ok",
                result = new Result { apiKey = key, keyExpiresAt = DateTime.UtcNow.AddHours(8).ToString("o"), user = new Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration.User { id = 1, customer_id = 42, name = login.username, username = login.username } }
            });
        });

        app.MapPost(Kf + "/lease_periods", async (HttpContext ctx, Store s) =>
        {
            if (!KeyOk(ctx, s)) return Results.Unauthorized();
            var periods = await JsonSerializer.DeserializeAsync<List<KeepFokusLeasePeriodsRequest>>(ctx.Request.Body, Store.Json) ?? new();
            lock (s.Gate)
                foreach (var p in periods)
                    s.KeepFocusUserKeys.TryAdd($"{p.company_no}-{p.department_no}-{p.tenancy_no}", Store.NewToken()[..16]);
            return Json(new { ver = "2", status_code = 0, info = "ok" });
        });

        app.MapGet(Kf + "/cards/user_keys", (HttpContext ctx, Store s) =>
        {
            if (!KeyOk(ctx, s)) return Results.Unauthorized();
            var id = $"{ctx.Q("company_no")}-{ctx.Q("department_no")}-{ctx.Q("tenancy_no")}";
            lock (s.Gate)
            {
                var result = s.KeepFocusUserKeys.TryGetValue(id, out var key)
                    ? new List<UserKeyResult> { new() { company_no = ctx.Int("company_no") ?? 0, department_no = ctx.Int("department_no") ?? 0, tenancy_no = ctx.Int("tenancy_no") ?? 0, user_key = key, installation_name = "Energivagt" } }
                    : new List<UserKeyResult>();
                return Json(new KeepFokusUserKeyInfo { ver = "2", status_code = 0, status_msg = "ok", result = result });
            }
        });
    }

    private static bool KeyOk(HttpContext ctx, Store s)
    {
        lock (s.Gate) return s.KeepFocusKeys.Contains(ctx.Request.Headers["Api-Key"].ToString());
    }
}
