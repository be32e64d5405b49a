// Stand-in for the client's server (not the product's server): the api/ endpoints, routed on the
// path and, where paths clash (POST api/save), on the baseAdressExtension header; and the files
// they store, served at /m{FileRef}.
using System.Globalization;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.RequestModels.Eltevia;
using static Beboerweb.StandInServer.Req;

namespace Beboerweb.StandInServer;

public static class ApiEndpoints
{
    public static void Map(WebApplication app)
    {
        MapCases(app);
        MapFiles(app);
        MapContent(app);
    }

    private static bool Visible(string groupsCsv, string[] userGroups) =>
        string.IsNullOrWhiteSpace(groupsCsv) || groupsCsv.Split(',', StringSplitOptions.TrimEntries).Intersect(userGroups ?? Array.Empty<string>()).Any();

    // ----- cases, comments, content types, forms -----

    private static void MapCases(WebApplication app)
    {
        app.MapGet("/api/getcontenttypes/{list}/{flag}", (string list, Store s) =>
            Json(s.Data.ContentTypes.FirstOrDefault(x => string.Equals(x.Key, list, StringComparison.OrdinalIgnoreCase)).Value ?? new()));

        app.MapPost("/api/getFormMetaData", (GetFormMetaDataModel m, Store s) =>
            s.Data.FormMetaData.TryGetValue(m.ContentTypeId ?? "", out var f) ? Json(f) : Results.NotFound());

        app.MapGet("/api/getcasetexts/{shortSystemName}", (string shortSystemName, Store s) =>
            Json(s.Data.CaseTexts.FirstOrDefault(x => string.Equals(x.Key, shortSystemName, StringComparison.OrdinalIgnoreCase)).Value ?? new()));

        app.MapGet("/api/getsettings", (Store s) => Json(s.Data.ApiSettings));

        app.MapGet("/api/getCaseByIdAndInteressentNumber/{id:int}/{interessentNumber}", (int id, string interessentNumber, Store s) =>
        {
            lock (s.Gate)
            {
                var c = s.Data.Cases.FirstOrDefault(x => x.Id == id && x.InteressentNumber == interessentNumber);
                return c == null ? Results.NotFound() : Json(c);
            }
        });

        app.MapPost("/api/getcases", (GetCasesRequestModel m, Store s) =>
        {
            lock (s.Gate)
            {
                var cases = s.Data.Cases.Where(c =>
                        (string.IsNullOrEmpty(m.InteressentNumber) || c.InteressentNumber == m.InteressentNumber)
                        && (string.IsNullOrEmpty(m.CaseActive) || c.Active.ToString().Equals(m.CaseActive, StringComparison.OrdinalIgnoreCase))
                        && (string.IsNullOrEmpty(m.ContentType) || m.ContentType.Equals(c.ContentType?.ShortSystemName, StringComparison.OrdinalIgnoreCase) || m.ContentType.Equals(c.ContentType?.SystemName, StringComparison.OrdinalIgnoreCase))
                        && (string.IsNullOrEmpty(m.QueryString) || $"{c.Title} {c.Text}".Contains(m.QueryString, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(c => c.CreateDateTime).Take((int)(m.Amount ?? 100)).ToArray();
                return Json(new CasesResult { Results = cases, PagingInfo = "", RowLimit = cases.Length });
            }
        });

        // POST api/save is both "save a case" [cases] and "save an activity registration" [activityregistration].
        app.MapPost("/api/save", async (HttpContext ctx, Store s) =>
        {
            if (ctx.Ext() == "activityregistration")
            {
                var reg = await ctx.Request.ReadFromJsonAsync<ActivityRegistration>(Store.Json);
                lock (s.Gate)
                {
                    var activity = s.Data.Activities.FirstOrDefault(a => a.ID == reg?.Activity?.LookupId);
                    if (activity == null) return Results.NotFound();
                    var count = s.Registrations.Count(r => r.Activity.LookupId == activity.ID);
                    if (activity.MaxNumberOfParticipants > 0 && count >= activity.MaxNumberOfParticipants) return Results.Conflict("Aktiviteten er fuldt booket");
                    var user = s.CurrentUser(ctx);
                    reg.ID = s.NextId();
                    reg.Created = reg.Modified = DateTime.Now;
                    if (user != null) reg.Author = new FieldUserValue { LookupId = user.Id, LookupValue = user.Name, Email = user.Email };
                    s.Registrations.Add(reg);
                    return Json(reg);
                }
            }
            if (ctx.Ext() != "cases") return Results.NotFound();
            return SaveCase(ctx, s, await ctx.Request.ReadFromJsonAsync<Case>(Store.Json));
        });
        app.MapPost("/api/saveBAccountApplication", async (HttpContext ctx, Store s) => SaveCase(ctx, s, await ctx.Request.ReadFromJsonAsync<BAccountApplication>(Store.Json)));
        app.MapPost("/api/saveFunctionRoom", async (HttpContext ctx, Store s) => SaveCase(ctx, s, await ctx.Request.ReadFromJsonAsync<FunctionRoom>(Store.Json)));
        app.MapPost("/api/saveServiceBooking", async (HttpContext ctx, Store s) => SaveCase(ctx, s, await ctx.Request.ReadFromJsonAsync<ServiceBooking>(Store.Json)));

        app.MapPost("/api/updatecaseactive", (UpdateCaseActiveRequestModel m, Store s) =>
        {
            lock (s.Gate)
            {
                var c = s.Data.Cases.FirstOrDefault(x => x.Id == m.Id);
                if (c == null) return Results.NotFound();
                if (!m.Active && s.Setting("tenantCanCloseCase")?.ToLowerInvariant() != "true") return Results.StatusCode(403);
                c.Active = m.Active;
                c.UpdateDateTime = DateTime.Now;
                c.DateCompleted = m.Active ? null : DateTime.Now;
                return Json(c.Active);
            }
        });

        app.MapPost("/api/case", (GetCommentsRequestModel m, Store s) =>
        {
            lock (s.Gate)
            {
                var comments = s.Data.Comments.Where(c => c.ParentItemId == m.ParentItemId && (m.DisplayInternal == true || !c.Internal))
                    .OrderBy(c => c.CreateDateTime).Take(m.RowLimit > 0 ? (int)m.RowLimit : int.MaxValue).ToArray();
                return Json(new CommentsResult { Results = comments, PagingInfo = "", RowLimit = comments.Length });
            }
        });

        app.MapPost("/api/savecasecomment", (SaveCaseCommentRequestModel m, HttpContext ctx, Store s) =>
        {
            if (string.IsNullOrWhiteSpace(m.Text)) return Results.BadRequest("Text is required");
            lock (s.Gate)
            {
                if (!s.Data.Cases.Any(c => c.Id == m.ParentItemId)) return Results.NotFound();
                var user = s.CurrentUser(ctx);
                var comment = new CommentItem
                {
                    Id = s.NextId(), ParentItemId = m.ParentItemId, Title = m.Title, Text = m.Text, Internal = false,
                    UserId = user?.Id ?? 0, AuthorTitle = user?.Name ?? "External user", AuthorEmail = user?.Email,
                    CreateDateTime = DateTime.Now, Modified = DateTime.Now, ItemType = m.SystemName ?? "Case",
                    AttachmentFiles = Array.Empty<DocumentLibraryItem>(), ImagesIds = m.ImagesId?.ToArray() ?? Array.Empty<int>()
                };
                s.Data.Comments.Add(comment);
                return Json(comment);
            }
        });
    }

    private static IResult SaveCase(HttpContext ctx, Store s, Case c)
    {
        if (c == null) return Json(0);
        lock (s.Gate)
        {
            var user = s.CurrentUser(ctx);
            c.Id = s.NextId();
            c.CreateDateTime = c.UpdateDateTime = DateTime.Now;
            c.Active = true;
            c.Status ??= new CaseStatus { Id = 1, Title = "Modtaget" };
            if (user != null)
            {
                c.Author = new FieldUserValue { LookupId = user.Id, LookupValue = user.Name, Email = user.Email };
                if (string.IsNullOrEmpty(c.InteressentNumber)) c.InteressentNumber = user.InternetNo;
            }
            c.Author ??= new FieldUserValue { LookupId = 0, LookupValue = c.FullName };
            c.Files = (c.FileItemCollection?.fileitems ?? new()).Where(f => f != null && f.Id > 0)
                .Select(f => new SharePointLookupValue { LookupId = f.Id, LookupValue = f.FileName }).ToArray();
            c.FileItemCollection = null;
            s.Data.Cases.Add(c);
            return Json(c.Id);
        }
    }

    // ----- uploaded files -----

    private static void MapFiles(WebApplication app)
    {
        app.MapPost("/api/putFile", (HttpContext ctx, Store s) => PutFile(ctx, s, attach: false));
        app.MapPost("/api/putAttachmentFile", (HttpContext ctx, Store s) => PutFile(ctx, s, attach: true));

        app.MapPost("/api/DeleteFileExternal", (DeleteFileRequestModel m, Store s) =>
        {
            lock (s.Gate)
            {
                var item = s.Data.FileItems.FirstOrDefault(f => f.ServerRelativeUrl == m.ServerRelativeUrl);
                if (item == null) return Results.NotFound();
                s.Data.FileItems.Remove(item);
                s.Files.Remove(item.FileRef);
                return Results.Ok();
            }
        });

        app.MapPost("/api/getFilesByIds", (GetFilesByIdsRequestModel m, Store s) =>
        {
            lock (s.Gate) return Json(s.Data.FileItems.Where(f => (m.Ids ?? new()).Contains(f.Id)).ToList());
        });

        app.MapGet("/m/{**path}", (string path, Store s) =>
        {
            var key = "/" + path;
            if (s.Files.TryGetValue(key, out var f)) return Results.File(f.Bytes, f.ContentType, f.Name);
            return NemLejeEndpoints.ContentType(key).StartsWith("image/") ? NemLejeEndpoints.Placeholder(key) : Results.NotFound();
        });
    }

    private static async Task<IResult> PutFile(HttpContext ctx, Store s, bool attach)
    {
        var req = ctx.Request;
        string name = req.Headers["filename"].ToString();
        var list = req.Headers["listname"].ToString() is { Length: > 0 } l ? l : "files";
        byte[] bytes;
        if (req.ContentType?.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) == true)
        {
            var form = await req.ReadFormAsync();
            var part = form.Files["upload"] ?? form.Files.FirstOrDefault();
            if (part == null) return Results.BadRequest("No file");
            if (string.IsNullOrEmpty(name)) name = part.FileName;
            using var ms = new MemoryStream();
            await part.CopyToAsync(ms);
            bytes = ms.ToArray();
        }
        else
        {
            using var ms = new MemoryStream();
            await req.Body.CopyToAsync(ms);
            bytes = ms.ToArray();
        }
        name = Path.GetFileName(string.IsNullOrWhiteSpace(name) ? "fil" : name);
        lock (s.Gate)
        {
            CommentItem comment = null;
            if (attach)
            {
                comment = s.Data.Comments.FirstOrDefault(c => c.Id.ToString(CultureInfo.InvariantCulture) == req.Headers["itemId"].ToString());
                if (comment == null) return Results.NotFound();
            }
            var id = s.NextId();
            var fileRef = $"/files/{list}/{id}/{name}";
            var item = new FileItem
            {
                Id = id, FileName = name, FriendlyName = name, FileRef = fileRef, ServerRelativeUrl = fileRef, DownloadUrl = "/m" + fileRef,
                FileExtension = Path.GetExtension(name).TrimStart('.').ToLowerInvariant()
            };
            s.Files[fileRef] = new StoredFile(name, NemLejeEndpoints.ContentType(name), bytes);
            s.Data.FileItems.Add(item);
            if (comment != null)
            {
                comment.AttachmentFiles = (comment.AttachmentFiles ?? Array.Empty<DocumentLibraryItem>()).Append(new DocumentLibraryItem
                {
                    Id = id, FileRef = fileRef, FriendlyName = name, FileLeafRef = name, Title = name, FileType = item.FileExtension,
                    DownloadUrl = item.DownloadUrl, Created = DateTime.Now, Modified = DateTime.Now
                }).ToArray();
                comment.Attachments = true;
            }
            return Json(item);
        }
    }

    // ----- items, categories, navigation, activities, forms -----

    private static ItemForList ForList(Item i, Store s) => new()
    {
        id = i.Id, title = i.Title, teaser = i.Teaser, itemType = i.ItemType, category = i.Category,
        categoryName = i.CategoryName ?? s.Data.Categories.FirstOrDefault(c => c.Id == i.Category)?.Title,
        createDateTime = i.CreateDateTime, updateDateTime = i.UpdateDateTime, activeFrom = i.ActiveFrom, date = i.Date, endDate = i.EndDate,
        image = i.Image == null ? null : new ImageItem { id = i.Image.Id, downloadUrl = i.Image.DownloadUrl, linkFilename = i.Image.FileName, type = i.Image.FileExtension },
        filesId = i.FilesId, imagesId = i.ImagesId, TrustedText = i.TrustedText ?? i.Text, createdBy = i.CreatedBy, updatedBy = i.UpdatedBy
    };

    private static void MapContent(WebApplication app)
    {
        app.MapPost("/api/getItemsList", (GetItemsListRequestModel m, Store s) =>
        {
            var now = DateTime.Now;
            var items = s.Data.Items.Where(i =>
                    string.Equals(i.ItemType, m.Itemtype, StringComparison.OrdinalIgnoreCase)
                    && (m.CategoryId is null or 0 || i.Category == m.CategoryId)
                    && Visible(i.ShareWithGroupNames, m.ExternalGroups)
                    && (m.ShowArchived || i.ActiveTo == default || i.ActiveTo > now)
                    && i.ActiveFrom <= now)
                .OrderByDescending(i => i.UpdateDateTime).Take(m.Amount is > 0 ? m.Amount.Value : 50)
                .Select(i => ForList(i, s)).ToArray();
            return Json(new ItemsResult { Results = items, PagingInfo = "", RowLimit = items.Length });
        });

        app.MapPost("/api/getItemsListExternal", (GetItemsListRequestModel m, Store s) =>
        {
            var items = s.Data.Items.Where(i => Visible(i.ShareWithGroupNames, m.ExternalGroups)).Select(i => ForList(i, s)).ToArray();
            return Json(new ItemsResult { Results = items, PagingInfo = "", RowLimit = items.Length });
        });

        app.MapPost("/api/getItemByIdExternal", (GetItemByIdRequestModel m, Store s) =>
        {
            var item = s.Data.Items.FirstOrDefault(i => i.Id == m.Id && Visible(i.ShareWithGroupNames, m.ExternalGroups));
            if (item == null) return Results.NotFound();
            item.CategoryName ??= s.Data.Categories.FirstOrDefault(c => c.Id == item.Category)?.Title;
            item.FileItemCollection = new FileItemCollection { fileitems = null, next = "", totalrows = 0 };
            return Json(item);
        });

        app.MapGet("/api/getCategoryIdByTitle/{title}/{itemType}", (string title, string itemType, Store s) =>
        {
            static string Slug(string t) => (t ?? "").Trim().ToLowerInvariant().Replace(" ", "");
            var c = s.Data.Categories.FirstOrDefault(c => Slug(c.Title) == Slug(title) && string.Equals(c.ParentCategoryName, itemType, StringComparison.OrdinalIgnoreCase))
                    ?? s.Data.Categories.FirstOrDefault(c => Slug(c.Title) == Slug(title));
            return Json(c?.Id ?? 0);
        });

        app.MapGet("/api/GetCategoriesByParentTitle/{title}", (string title, Store s) =>
            Json(s.Data.Categories.Where(c => string.Equals(c.ParentCategoryName, title, StringComparison.OrdinalIgnoreCase)).ToList()));

        // Items limited to groups (UserOrGroup titles) show only to those groups, and so do their children.
        app.MapPost("/api/getnavigation", (GetNavigationRequestModel m, Store s) =>
        {
            bool Shown(MenuNavigationItem n) =>
                (string.IsNullOrEmpty(m.NavigationType) || string.IsNullOrEmpty(n.NavigationType) || n.NavigationType == m.NavigationType)
                && (n.UserOrGroup == null || n.UserOrGroup.Count == 0 || n.UserOrGroup.Any(g => (m.ExternalGroups ?? Array.Empty<string>()).Contains(g.Title)));
            var shown = s.Data.Navigation.Where(Shown).ToList();
            return Json(shown.Where(n => n.ParentId == 0 || shown.Any(p => p.ID == n.ParentId)).ToList());
        });

        app.MapPost("/api/activities", (GetActivitiesRequestModel m, Store s) =>
        {
            var now = DateTime.Now;
            var list = s.Data.Activities.Where(a =>
                    (m.IncludeDrafts || !a.Draft)
                    && Visible(a.ExternalAccess, m.externalGroups)
                    && (m.IncludeRegistrationDeadlinePassed || !DateTime.TryParse(a.RegistrationDeadline, CultureInfo.InvariantCulture, out var dl) || dl >= now))
                .OrderBy(a => a.ActiveFrom).ToList();
            foreach (var a in list) a.MonthName = Store.Da.DateTimeFormat.GetMonthName(a.ActiveFrom.Month);
            return Json(list);
        });

        app.MapGet("/api/activity/{id:int}", (int id, Store s) =>
            s.Data.Activities.FirstOrDefault(a => a.ID == id) is { } a ? Json(a) : Results.NotFound());

        app.MapGet("/api/ICS/{id:int}", (int id, Store s) => OutsideEndpoints.Calendar(s, id));

        app.MapGet("/api/activityRegistrationCount/{id:int}", (int id, Store s) =>
        {
            lock (s.Gate) return Json(s.Registrations.Count(r => r.Activity?.LookupId == id));
        });

        app.MapGet("/api/getFormById/{id:int}", (int id, Store s) =>
            s.Data.Forms.FirstOrDefault(f => f.Id == id) is { } f ? Json(f) : Results.NotFound());

        // Anything else under /api/ is unknown here (rather than the client's index.html).
        app.Map("/api/{**rest}", () => Results.NotFound());
    }
}
