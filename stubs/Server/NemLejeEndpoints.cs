// Stand-in for the client's server (not the product's server): the /n/DirectProviders/ handlers
// for rent, maintenance account, documents, departments, function rooms, tenancy search, the
// wishlist and housing offers, plus pictures and stored files under /n/.
using System.Globalization;
using System.Text;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.AspNetCore.StaticFiles;
using static Beboerweb.StandInServer.Req;
using NFile = Beboerweb.Shared.Models.NemLeje.File;

namespace Beboerweb.StandInServer;

public static class NemLejeEndpoints
{
    private const string P = "/n/directproviders/";

    public static void Map(WebApplication app)
    {
        app.MapGet(P + "gettenantrent.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                if (!DateTime.TryParseExact(ctx.Q("date"), "MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var month))
                    month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                var offset = (month.Year - DateTime.Today.Year) * 12 + month.Month - DateTime.Today.Month;
                var period = $"{month:dd.MM.yyyy} - {month.AddMonths(1).AddDays(-1):dd.MM.yyyy}";
                var rents = (user?.Rents ?? new())
                    .Where(r => (r.FromMonth == null || offset >= r.FromMonth) && (r.ToMonth == null || offset <= r.ToMonth))
                    .Select(r => new TenantRent { Name = r.Name, Amount = r.Amount, Type = r.Type, Period = period }).ToList();
                return Json(new List<TenantRentListWrapper>
                {
                    new() { Rents = rents, MonthPeriod = period, MonthTotal = rents.Where(r => r.Type != 950).Sum(r => r.Amount), MonthStatus = rents.Sum(r => r.Amount) }
                });
            }
        });

        app.MapGet(P + "gettenantbaccount.ashx", (HttpContext ctx, Store s) => { lock (s.Gate) return Json(s.CurrentUser(ctx)?.BAccounts ?? new()); });

        app.MapGet(P + "personaldocuments.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                if (ctx.Q("action").ToLowerInvariant() != "getdocument") return Json(user?.Documents ?? new());
                if (user == null) return Results.Unauthorized();
                var name = ctx.Q("filename");
                var isOffer = ctx.Q("doctype") == "offer";
                var owned = isOffer ? user.Offers.Any(o => o.offerDoc == name) : user.Documents.Any(d => d.Filename == name);
                var key = (isOffer ? "offer:" : "personal:") + user.InternetNo + "/" + name;
                return owned && s.Files.TryGetValue(key, out var f) ? Results.File(f.Bytes, f.ContentType, f.Name) : Results.NotFound();
            }
        });

        // The document the signing service fetches for an offer (WishlistOfferlistClient).
        app.MapGet(P + "externalofferhandler.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.UserByInternetNo(ctx.Q("inet"));
                var offer = user?.Offers.FirstOrDefault(o => o.OfferId == ctx.Q("offerid"));
                return offer != null && s.Files.TryGetValue("offer:" + user.InternetNo + "/" + offer.offerDoc, out var f)
                    ? Results.File(f.Bytes, f.ContentType, f.Name) : Results.NotFound();
            }
        });

        app.MapGet(P + "boardmembers.ashx", (HttpContext ctx, Store s) =>
            Json(s.Data.BoardMembers.Where(b => b.CompanyNo == ctx.Int("companyno") && b.DepartmentNo == (ctx.Int("departmentno") ?? 0)).ToList()));

        app.MapGet(P + "searchdepartments.ashx", (HttpContext ctx, Store s) =>
        {
            var dept = s.Data.Departments.Where(d => d.CompanyNo == ctx.Int("companyno") && d.DepartmentNo == ctx.Int("departmentno")).ToList();
            return ctx.Q("departmentfacilities") == "true" ? Json(dept.SelectMany(d => d.Facts ?? new()).ToList()) : Json(dept);
        });

        app.MapGet(P + "documentservice.ashx", (HttpContext ctx, Store s) =>
        {
            if (ctx.Q("gettypes") == "departments")
                return Json(new DepartmentDocumentTypeListWrapper { filelists = new Filelists { filelist = s.Data.DocumentTypes } });
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                var group = $"ET_{ctx.Int("companyno")}_{ctx.Int("departmentno")}";
                var dept = s.Data.Departments.FirstOrDefault(d => d.CompanyNo == ctx.Int("companyno") && d.DepartmentNo == ctx.Int("departmentno"));
                var allowed = user != null && user.UserGroups.Contains(group);
                return Json(new DepartmentDocumentServiceWrapper { selectedFiles = allowed ? dept?.Documents ?? new() : new() });
            }
        });

        MapFunctionRooms(app);
        MapTenancies(app);
        MapOffers(app);

        app.MapGet(P + "getnorteclaundryinfo.ashx", (HttpContext ctx, Store s) =>
        {
            if (ctx.Q("action") == "statements")
            {
                List<string> E() => new();
                return Json(new NortecStatementWrapper
                {
                    Saldo = new() { Item = E() }, SaldoPeriod = new() { Item = E() }, Count = new() { Item = E() }, From = new() { Item = E() },
                    To = new() { Item = E() }, LocationText = new() { Item = E() }, UnitText = new() { Item = E() }, Text = new() { Item = E() },
                    Amount = new() { Item = E() }, Date = new() { Item = E() }, Period = new() { Item = E() }, Section = new() { Item = E() },
                    Texts = new() { Item = E() }, Currency = "DKK"
                });
            }
            return Json(new NortecBookingsAndLinksWrapper
            {
                Bookings = new NortecBookings { ServerId = "standin" },
                // An empty NortecLink stands for a customer without a laundry account: no link.
                link = new NortecLink { ServerId = "standin", Link = s.Data.NortecLink == "" ? "" : (s.Data.NortecLink ?? Store.Origin(ctx) + "/") + "?user=" + Uri.EscapeDataString(ctx.Q("fakeit")) }
            });
        });

        app.MapGet(P + "getimage.ashx", (HttpContext ctx, Store s) =>
        {
            var image = "/" + ctx.Q("image").TrimStart('/');
            return s.Files.TryGetValue(image, out var f) ? Results.File(f.Bytes, f.ContentType) : Placeholder(image);
        });

        // Stored files at their paths (department documents are linked as NemlejeBackendUrl + path).
        app.MapGet("/n/{**path}", (string path, Store s) =>
            s.Files.TryGetValue("/" + path, out var f) ? Results.File(f.Bytes, f.ContentType, f.Name) : Results.NotFound());
    }

    /// <summary>A picture drawn for a seeded image path, as the stand-in ships no photographs.</summary>
    public static IResult Placeholder(string path)
    {
        var name = System.Net.WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(path));
        var hue = Math.Abs(path.GetHashCode(StringComparison.Ordinal)) % 360;
        var svg = $"<svg xmlns='http://www.w3.org/2000/svg' width='800' height='500' viewBox='0 0 800 500'>" +
                  $"<rect width='800' height='500' fill='hsl({hue},45%,55%)'/><path d='M250 330 L400 210 L550 330 Z M290 330 h220 v110 h-220 Z' fill='hsl({hue},45%,85%)'/>" +
                  $"<text x='400' y='120' font-family='sans-serif' font-size='40' text-anchor='middle' fill='white'>{name}</text></svg>";
        return Results.Text(svg, "image/svg+xml", Encoding.UTF8);
    }

    // ----- function rooms -----

    private static void MapFunctionRooms(WebApplication app)
    {
        app.MapGet(P + "functionrooms.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                switch (ctx.Q("action").ToLowerInvariant())
                {
                    case "roomtypes": return Json(s.Data.RoomTypes);
                    case "getsingleroom":
                        var room = s.Data.Rooms.FirstOrDefault(r => r.Id == ctx.Q("roomid"));
                        if (room == null) return Results.NotFound();
                        return Json(new FunctionRoomDetailContainer { functionroom = SearchObject(s, room, user, null, null, null), bookeddates = s.BookedDates(room.Id) });
                    case "searchfunctionroom":
                        DateTime? date = DateTime.TryParseExact(ctx.Q("freeondate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
                        return Json(s.Data.Rooms.Select(r => SearchObject(s, r, user, ctx.Int("roomtype"), ctx.Int("persons"), date)).ToList());
                }
                return Results.BadRequest("Unknown action");
            }
        });

        app.MapGet(P + "functionroombooking.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                var room = s.Data.Rooms.FirstOrDefault(r => r.Id == ctx.Q("roomid"));
                if (room == null) return Results.NotFound();
                var blocked = (s.Setting("roomIdsToBeBlockedForBooking") ?? "").Split(';').Contains(room.Id);
                var start = When(ctx.Q("start"));
                if (ctx.Q("action").ToLowerInvariant() == "validatebooking")
                {
                    var days = ctx.Int("numberofdays") is > 0 and var n ? n : 1;
                    return Json(new FunctionRoomBookingValidateResponse { validBookings = blocked || user == null || !CanBook(s, room, user) ? new() : Validate(s, room, start.Date, days) });
                }
                if (ctx.Q("action").ToLowerInvariant() != "addbooking") return Results.BadRequest("Unknown action");
                var end = When(ctx.Q("end"));
                string error = user == null ? "Error: du er ikke logget ind"
                    : blocked ? "Error: lokalet kan ikke bookes her"
                    : !CanBook(s, room, user) ? "Error: lokalet kan kun bookes af afdelingens beboere"
                    : end <= start ? "Error: slutdatoen ligger før startdatoen"
                    : null;
                var wanted = Math.Max((end.Date - start.Date).Days, 1);
                if (error == null && Validate(s, room, start.Date, wanted) is var check && (check.Count == 0 || check[0].conflict || check[0].numberofDays != wanted))
                    error = "Error: perioden er ikke ledig eller ligger uden for lokalets regler";
                if (error != null) return Json(new FunctionRoomBookingAddResult { status = error });
                var booking = s.NewBooking(room, start.Date, wanted, ctx.Q("description"), user.Tenant?.InteressentNo ?? int.Parse(user.InternetNo));
                booking.Invoices = Invoices(room, booking, IsInternal(room, user));
                s.Bookings[room.Id].Add(booking);
                return Json(new FunctionRoomBookingAddResult { status = "Booking added", booking = booking });
            }
        });
    }

    /// <summary>Reads yyyy-MM-ddTHH:mm:ss; the client writes the time with its culture's separator, which may be '.'.</summary>
    private static DateTime When(string text)
    {
        var parts = (text ?? "").Split('T', 2);
        var normal = parts.Length == 2 ? parts[0] + "T" + parts[1].Replace('.', ':') : parts[0];
        return DateTime.TryParse(normal, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : default;
    }

    private static bool IsInternal(SeedRoom room, SeedUser user) =>
        user != null && (user.UserGroups.Contains($"ET_{room.Room.CompanyNo}_{room.Room.DepartmentNo}")
                         || (room.Room.InternalDepartments ?? new()).Any(d => user.UserGroups.Contains($"ET_{d.CompanyNo}_{d.DepartmentNo}")));

    private static bool CanBook(Store s, SeedRoom room, SeedUser user) => !room.Room.CanOnlyBeBookedInternally || IsInternal(room, user);

    private static FunctionRoomSearchObject SearchObject(Store s, SeedRoom room, SeedUser user, int? type, int? persons, DateTime? date)
    {
        var o = new FunctionRoomSearchObject
        {
            room = room.Room, c = room.Room.CompanyNo, d = room.Room.DepartmentNo, t = room.Room.TenancyNo, images = room.Images, documents = new(),
            matchRoomType = type is null or 0 || room.Room.Type?.Code == type,
            enoughRoom = persons is null or 0 || room.Room.MaxNoOfPersons >= persons,
            freeOnDate = date == null || !s.BookedDates(room.Id).Contains(date.Value.Date),
            isinternal = IsInternal(room, user), icanWish = CanBook(s, room, user),
            datesChecked = date == null ? new() : new() { date.Value.Date }
        };
        o.matchsearch = o.matchRoomType && o.enoughRoom && o.freeOnDate;
        return o;
    }

    /// <summary>The asked-for period, and when it clashes with a booking the next free period of
    /// the same length; both within the room's rules (days in advance, longest rental).</summary>
    private static List<FunctionRoomBookingSuggestion> Validate(Store s, SeedRoom room, DateTime start, int days)
    {
        var r = room.Room;
        var today = DateTime.Today;
        var last = today.AddDays(r.MaxNoOfDaysInAdvanceToBook ?? 365);
        var maxDays = r.MaxNoOfDaysToRent ?? 14;
        days = Math.Min(days, maxDays);
        if (start < today || start > last) return new();
        var booked = s.BookedDates(room.Id).ToHashSet();
        var help = $"{r.Name} kan lejes i højst {maxDays} dag(e) ad gangen og bookes højst {r.MaxNoOfDaysInAdvanceToBook ?? 365} dage frem.";
        bool Free(DateTime from, int n) => Enumerable.Range(0, n).All(i => !booked.Contains(from.AddDays(i)) && from.AddDays(i) <= last);
        FunctionRoomBookingSuggestion Suggest(DateTime from, int n)
        {
            var b = s.NewBooking(room, from, n, null, 0);
            var conflict = !Free(from, n);
            return new FunctionRoomBookingSuggestion
            {
                start = b.BookingStart, end = b.BookingEnd, numberofDays = n, conflict = conflict, isAvailable = !conflict,
                canSubtract = n > 1, canAddDays = !conflict && n < maxDays && Free(from.AddDays(n), 1),
                ruletext = help, ruleHelpText = conflict ? "Perioden overlapper en anden booking." : help
            };
        }
        var result = new List<FunctionRoomBookingSuggestion> { Suggest(start, days) };
        if (result[0].conflict)
        {
            for (var d = start.AddDays(1); d.AddDays(days - 1) <= last; d = d.AddDays(1))
                if (Free(d, days)) { result.Add(Suggest(d, days)); break; }
        }
        return result;
    }

    private static List<Invoice> Invoices(SeedRoom room, Booking b, bool internalPrice)
    {
        double Price(FunctionRoomRent rent) => (internalPrice ? rent?.InternalPrice : rent?.ExternalPrice) ?? rent?.InternalPrice ?? rent?.ExternalPrice ?? 0;
        var rents = room.Room.Rent ?? new FunctionRoomRentss();
        var days = Store.Days(b).ToList();
        var lines = new List<(string text, double price)>();
        var weekend = days.Select(WeekdayNo).ToList();
        var weekendRent = rents.WeekendRent != null && days.Count >= 2 &&
                          weekend.All(w => rents.DailyRent?.FirstOrDefault(x => x.Weekday == w)?.IsPartOfWeekend == true);
        if (weekendRent) lines.Add(("Weekendleje", Price(rents.WeekendRent)));
        else
        {
            for (int i = 0; i < days.Count; i++)
            {
                var rent = i > 0 && rents.SubsequentDayRent != null ? rents.SubsequentDayRent : rents.DailyRent?.FirstOrDefault(x => x.Weekday == WeekdayNo(days[i]))?.Rent;
                lines.Add(($"Leje {days[i]:dd-MM-yyyy}", Price(rent)));
            }
        }
        var deposit = internalPrice ? room.Room.Deposit?.InternalDeposit : room.Room.Deposit?.ExternalDeposit;
        if (deposit > 0) lines.Add(("Depositum", deposit.Value));
        return lines.Select((l, i) => new Invoice
        {
            AutoNo = i + 1, PrimaryBookingId = b.PrimaryBookingId, Quantity = 1, Text = l.text, UnitPrice = l.price, Total = l.price,
            DueDate = DateTime.Today.AddDays(8), RentKind = l.text == "Depositum" ? 2 : 1
        }).ToList();
    }

    /// <summary>1 = Monday ... 7 = Sunday, as in the seeded DailyRent.</summary>
    private static int WeekdayNo(DateTime d) => d.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)d.DayOfWeek;

    // ----- tenancy search and wishlist -----

    private static string UserStatus(SeedUser u, SeedTenancy t)
    {
        if (u == null || !u.IsMember) return "cannotwish";
        if (u.Wishes.Any(w => w.CompanyNo == t.CompanyNo && w.DepartmentNo == t.DepartmentNo && w.Room == t.Rooms)) return "onwishlist";
        return u.Memberships.Any(m => m.Status == "0" && m.CompanyNo == t.CompanyNo && m.TenancyType == t.TenancyType) ? "canwish" : "cannotwish";
    }

    private static NFile Picture(SeedTenancy t) =>
        t.SelectedFile ?? t.Files.FirstOrDefault(f => f.TypeName == "departmentPictures") ?? t.Files.FirstOrDefault()
        ?? new NFile { TypeName = "departmentPictures", Path = $"images/departments/{t.CompanyNo}-{t.DepartmentNo}", FileName = "bolig.jpg" };

    private static TenancyNemlejeBase ToBase(SeedTenancy t, SeedUser u)
    {
        var status = UserStatus(u, t);
        return new TenancyNemlejeBase
        {
            CompanyNo = t.CompanyNo, DepartmentNo = t.DepartmentNo, TenancyNo = t.TenancyNo, DepartmentName = t.Departmentname,
            TenancySqm = t.TenancySqm ?? 0, Rooms = t.Rooms, ZipCity = t.ZipCity, TenancyType = t.TenancyType, TenancyTypeName = t.TenancyTypeName,
            ApartmentType = t.ApartmentType, ApartmentTypeName = t.ApartmentTypeName, RentGrossNice = t.RentGrossNice, RentNetNice = t.RentNetNice,
            DepositNice = t.DepositNice, SelectedFile = Picture(t), Address = t.Address, Location = t.Location, LocalCity = t.LocalCity,
            Coordinate = new SearchCoordinate
            {
                Lat = t.Coordinate?.Lat ?? 0, Lng = t.Coordinate?.Lng ?? 0, CompanyNo = t.CompanyNo, DepartmentNo = t.DepartmentNo,
                TenancyNo = t.TenancyNo, LookupAddress = t.Address + ", " + t.ZipCity, Category = t.TenancyTypeName
            },
            UserStatus = status, WishListStatus = status == "onwishlist" ? "onwishlist" : "notonwishlist"
        };
    }

    private static TenancyDetailsResult Details(SeedTenancy t) => new()
    {
        depositCustomText = t.DepositCustomText, Facts = t.Facts, Tenancy = t,
        BluePrint = t.Files.FirstOrDefault(f => f.TypeName.Contains("blueprint", StringComparison.OrdinalIgnoreCase))
    };

    private static List<SeedTenancy> Search(Store s, HttpContext ctx)
    {
        List<int> Ints(string key) => ctx.List(key).Select(x => int.TryParse(x, out var n) ? n : -1).ToList();
        var rooms = Ints("roomcount");
        var maxRoomCode = s.Data.SearchOptions.rooms?.Select(r => r.Code).DefaultIfEmpty(0).Max() ?? 0;
        var areas = ctx.List("areas");
        var pets = ctx.List("pets");
        var municipalities = ctx.List("municipalities");
        var cities = ctx.List("cities");
        var tenancyTypes = ctx.List("tenancytypes");
        var apartmentTypes = ctx.List("apartmenttypes");
        var premises = Ints("premis");
        var address = ctx.Q("address").Trim();
        var sqmMin = ctx.Int("sqmmin") ?? 0;
        var rentMax = ctx.Int("rentmax") ?? 0;
        return s.Data.Tenancies.Where(t =>
                (rooms.Count == 0 || rooms.Contains(t.Rooms) || (rooms.Contains(maxRoomCode) && maxRoomCode > 0 && t.Rooms >= maxRoomCode))
                && (areas.Count == 0 || areas.Contains(t.RegionNo.ToString()))
                && (pets.Count == 0 || pets.Contains((t.Pets ?? 0).ToString()) || (pets.Contains("1") && t.Pets > 0))
                && (municipalities.Count == 0 || municipalities.Contains((t.MunicipalityNo ?? 0).ToString()))
                && (cities.Count == 0 || cities.Any(c => (t.ZipCity ?? "").Contains(c, StringComparison.OrdinalIgnoreCase) || string.Equals(t.LocalCity, c, StringComparison.OrdinalIgnoreCase)))
                && (tenancyTypes.Count == 0 || tenancyTypes.Contains(t.TenancyType.ToString()))
                && (apartmentTypes.Count == 0 || apartmentTypes.Contains(t.ApartmentType.ToString()))
                && premises.All(p => t.Premises.Any(x => x.PremisNo == p))
                && (ctx.Q("availonly") != "true" || t.MoveInDate != default)
                && (address.Length == 0 || $"{t.Address} {t.Location} {t.ZipCity} {t.Departmentname}".Contains(address, StringComparison.OrdinalIgnoreCase))
                && (t.TenancySqm ?? 0) >= sqmMin
                && (rentMax <= 0 || t.RentGross <= rentMax))
            .OrderBy(t => t.RentGross).ToList();
    }

    private static WishlistActionResult AddWish(Store s, SeedUser u, SeedTenancy t)
    {
        if (u == null) return new WishlistActionResult { Code = 1, Succes = false, Message = "Du er ikke logget ind" };
        var status = UserStatus(u, t);
        if (status == "onwishlist") return new WishlistActionResult { Code = 0, Succes = true, Message = "Står allerede på din ønskeliste" };
        if (status == "cannotwish") return new WishlistActionResult { Code = 2, Succes = false, Message = "Kræver et aktivt medlemskab af selskabet til denne boligtype" };
        var dept = s.Data.Departments.FirstOrDefault(d => d.CompanyNo == t.CompanyNo && d.DepartmentNo == t.DepartmentNo);
        var queue = s.Data.Users.SelectMany(x => x.Wishes).Count(w => w.CompanyNo == t.CompanyNo && w.DepartmentNo == t.DepartmentNo && w.Room == t.Rooms);
        u.Wishes.Add(new EnrichedWish
        {
            AutoNo = s.NextId(), CompanyNo = t.CompanyNo, DepartmentNo = t.DepartmentNo, DepartmentName = t.Departmentname ?? dept?.Name,
            DepartmentAddress = dept?.Address, DepartmentZipCity = dept?.ZipCity ?? t.ZipCity, DepartmentLocalCity = t.LocalCity,
            Room = t.Rooms, TenancyType = t.TenancyType, TenancyTypeText = t.TenancyTypeName, ApartmentType = t.ApartmentType,
            MemberCompanyNo = u.Member?.MemberCompanyNo ?? 0, MemberNo = (long)(u.Member?.MemberNo ?? 0),
            PriorityNo = queue + 1, PriorityActive = queue + 1, WaitlistType = "A", DepartmentPicture = Picture(t),
            Premises = new(), CanFindStandardTenancies = true
        });
        return new WishlistActionResult { Code = 0, Succes = true, Message = "Tilføjet til din ønskeliste" };
    }

    private static void MapTenancies(WebApplication app)
    {
        app.MapGet(P + "searchtenancies.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                if (ctx.Q("info") == "all")
                {
                    // A copy: the page shows one kind of place filter only when the other kinds are
                    // empty, so the stand-in sends the kind named by Store.TenancyPlaces.
                    var o = System.Text.Json.JsonSerializer.Deserialize<TenancySearchOptions>(System.Text.Json.JsonSerializer.Serialize(s.Data.SearchOptions, Store.Json), Store.Json);
                    var all = s.Data.Tenancies;
                    o.rent = new RentOptions { Min = (int)Math.Floor(all.Min(t => t.RentGross) / 100) * 100, Max = (int)Math.Ceiling(all.Max(t => t.RentGross) / 100) * 100 };
                    o.sqm = new sqmOption { Min = (int)all.Min(t => t.TenancySqm ?? 0), Max = (int)Math.Ceiling(all.Max(t => t.TenancySqm ?? 0)) };
                    o.cities = s.TenancyPlaces != "cities" ? new() : all.Select(t => (t.ZipCity ?? "").Split(' ', 2).Last()).Distinct().OrderBy(c => c).Select(c => new cityOption { cityName = c }).ToList();
                    if (s.TenancyPlaces != "areas") o.areas = new();
                    if (s.TenancyPlaces != "municipalities") o.municipalities = new();
                    return Json(o);
                }
                if (ctx.Q("set") == "eltevia")
                {
                    var inDept = s.Data.Tenancies.Where(t => t.CompanyNo == ctx.Int("companyno") && t.DepartmentNo == ctx.Int("departmentno")).ToList();
                    List<SeedTenancy> hits = ctx.Has("tenancyno") ? inDept.Where(t => t.TenancyNo == ctx.Int("tenancyno")).ToList()
                        : inDept.Where(t => t.Rooms == ctx.Int("roomcount")).DefaultIfEmpty(inDept.FirstOrDefault()).Where(t => t != null).ToList();
                    return Json(hits.Select(Details).ToList());
                }
                var found = Search(s, ctx);
                if (ctx.Q("addalltowishlist") == "true")
                    foreach (var t in found) AddWish(s, user, t);
                var size = ctx.Int("numberofobjects") is > 0 and var n ? n : Math.Max(found.Count, 1);
                var page = Math.Max(ctx.Int("pageno") ?? 0, 0);
                var shown = found.Skip(page * size).Take(size).Select(t => ToBase(t, user)).ToList();
                return Json(new TenancySearchResult { Tenancies = shown, Count = found.Count, showing = shown.Count, currentPage = page, morepages = (page + 1) * size < found.Count });
            }
        });

        app.MapGet(P + "wishlisthandler.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                if (user == null) return Json(new WishlistActionResult { Code = 1, Succes = false, Message = "Du er ikke logget ind" });
                if (ctx.Has("wishid"))
                {
                    var removed = user.Wishes.RemoveAll(w => w.AutoNo == ctx.Int("wishid"));
                    return Json(new WishlistActionResult { Code = removed > 0 ? 0 : 3, Succes = removed > 0, Message = removed > 0 ? "Fjernet" : "Ukendt ønske" });
                }
                var t = s.Data.Tenancies.FirstOrDefault(x => x.CompanyNo == ctx.Int("companyno") && x.DepartmentNo == ctx.Int("departmentno") && x.TenancyNo == ctx.Int("tenancyno"));
                if (t == null) return Json(new WishlistActionResult { Code = 4, Succes = false, Message = "Ukendt bolig" });
                if (ctx.Q("addwish") == "true") return Json(AddWish(s, user, t));
                var count = user.Wishes.RemoveAll(w => w.CompanyNo == t.CompanyNo && w.DepartmentNo == t.DepartmentNo && w.Room == t.Rooms);
                return Json(new WishlistActionResult { Code = 0, Succes = count > 0, Message = count > 0 ? "Fjernet fra din ønskeliste" : "Stod ikke på din ønskeliste" });
            }
        });
    }

    // ----- housing offers -----

    private static void MapOffers(WebApplication app)
    {
        app.MapGet(P + "offerhandler.ashx", (HttpContext ctx, Store s) =>
        {
            lock (s.Gate)
            {
                var user = s.CurrentUser(ctx);
                var offers = user?.Offers ?? new();
                if (ctx.Q("getofferlist") == "true")
                {
                    var filter = ctx.Q("filter");
                    var take = ctx.Int("noofoffers") is > 0 and var n ? n : 50;
                    List<MemberOffer> Pick(string f, Func<MemberOffer, bool> which) =>
                        filter == "" || filter == f ? offers.Where(which).OrderBy(o => o.Deadline).Take(take).ToList() : new();
                    return Json(new OfferList
                    {
                        UnAnswered = Pick("getunanswered", o => o.AnswerCode == "I"),
                        InProgress = Pick("getinprogress", o => o.AnswerCode == "J"),
                        Answered = Pick("getanswered", o => o.AnswerCode != "I" && o.AnswerCode != "J")
                    });
                }
                var answer = ctx.Q("answer").ToLowerInvariant();
                var offer = offers.FirstOrDefault(o => o.TenancyNo == ctx.Int("tenancyno") && o.AnswerCode == "I");
                if (user == null || offer == null || (answer != "accept" && answer != "decline"))
                    return Json(new { result = "error", message = "Intet ubesvaret tilbud på det lejemål" });
                if (offer.Deadline < DateTime.Now) return Json(new { result = "error", message = "Svarfristen er overskredet" });
                offer.AnswerCode = answer == "accept" ? "J" : "N";
                offer.Answer = answer == "accept" ? "Ja" : "Nej";
                offer.AnswerDate = DateTime.Now;
                offer.Comment = ctx.Q("comment");
                return Json(new { result = "success" });
            }
        });
    }

    public static string ContentType(string name) =>
        new FileExtensionContentTypeProvider().TryGetContentType(name, out var type) ? type : "application/octet-stream";
}
