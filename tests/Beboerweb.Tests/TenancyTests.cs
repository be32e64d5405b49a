using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.DownloadableFiles;
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.StandInServer;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.JSInterop;
using Xunit;
using static Beboerweb.Shared.Translations.Languages;

namespace Beboerweb.Tests
{
    /// <summary>
    /// Tenancy search (filters, details, pictures, map, wishes), the wishlist and housing offers.
    /// </summary>
    public class TenancyTests : ClientTest
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>The values of the checked inputs per name attribute, as getSelectedValuesByName reads them.</summary>
        private readonly Dictionary<string, List<string>> checkedByName = new Dictionary<string, List<string>>();

        /// <summary>Every request URL the typed clients sent.</summary>
        private readonly List<string> sent = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for each fact, so checkedByName and sent start empty in
        /// every test.
        /// </summary>
        public TenancyTests()
        {
            // The handler holds checkedByName by reference, so entries a test adds later are seen
            // by the next getSelectedValuesByName call.
            JSInterop.AddInvocationHandler(new CheckedInputs(checkedByName));
            Services.AddScoped(sp => new HttpClient(new Recorder(sent) { InnerHandler = Handler() }) { BaseAddress = Host });
            // The download service makes its own HttpClient; here it too must reach the stand-in.
            Services.AddScoped<IDownloadFileService>(sp =>
            {
                // The service is built by hand so its internal client can be swapped before
                // anything uses it.
                var service = new DownloadFileService(sp.GetRequiredService<IJSRuntime>());
                // Relies on a private instance field named client; if that field is renamed,
                // GetField returns null and this line fails. This client has no Recorder, so
                // download requests never appear in sent.
                typeof(DownloadFileService).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, new HttpClient(Handler()));
                return service;
            });
            // Applies to every named client from IHttpClientFactory. Each handler build gets a
            // fresh Recorder, without an InnerHandler because the builder chains
            // AdditionalHandlers itself, and all Recorders append to the same sent list.
            Services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.AdditionalHandlers.Add(new Recorder(sent))));
        }


        /// <summary>
        /// Reads each result card's heading in render order, trimmed, as "Havnegade 3, 8000 Aarhus
        /// C"; tests compare whole arrays, so the order of hits matters.
        /// </summary>
        private static string[] Addresses(IRenderedComponent<SearchTenancies> page) =>
            page.FindAll(".search-results .search-card h4").Select(h => h.TextContent.Trim()).ToArray();

        /// <summary>
        /// The trailing comma stops a prefix match: "Solhavevej 2" finds no card in "Solhavevej 21,
        /// ...". First throws if no card matches.
        /// </summary>
        private static IElement Card(IRenderedComponent<SearchTenancies> page, string address) =>
            page.FindAll(".search-results .mat-layout-grid-cell").First(c => c.TextContent.Contains(address + ","));

        /// <summary>
        /// The label must equal the trimmed checkbox text exactly. Only the change event is raised;
        /// any values the page reads through getSelectedValuesByName come from checkedByName.
        /// </summary>
        private static Task Tick(IRenderedComponent<SearchTenancies> page, string label) =>
            page.InvokeAsync(() => page.FindAll(".mat-checkbox").First(c => c.TextContent.Trim() == label).QuerySelector("input").Change(true));

        /// <summary>Finds and clicks in one go, so no render comes between.</summary>
        private static Task Press<T>(IRenderedComponent<T> page, Func<IElement> find) where T : IComponent =>
            page.InvokeAsync(() => find().Click());

        /// <summary>
        /// Matches by Contains, so the first button whose text includes the given text wins, and
        /// Single-style uniqueness is not checked.
        /// </summary>
        private static IElement Button(IElement within, string text) =>
            within.QuerySelectorAll("button").First(b => b.TextContent.Contains(text));

        /// <summary>Renders a page with the Danish texts the layout would have loaded.</summary>
        private async Task<IRenderedComponent<T>> Open<T>() where T : LanguageSettingsComponent
        {
            var page = await base.Open<T>(null);
            // The extra render has to run on the renderer's dispatcher, hence InvokeAsync; without
            // it the labels the tests search for are not yet in the markup.
            await page.InvokeAsync(() => page.Instance.StateHasChangedExternal());
            return page;
        }

        /// <summary>
        /// Logs in the member account and then waits for both the 14 seeded hits and the add-all
        /// button ending in "bolig(er)". A test therefore starts only after the result list and the
        /// count button have both rendered.
        /// </summary>
        private async Task<IRenderedComponent<SearchTenancies>> SearchAsMette()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var page = await Open<SearchTenancies>();
            page.WaitForAssertion(() => Assert.Equal(14, Addresses(page).Length), Wait);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), b => b.TextContent.EndsWith("bolig(er)")), Wait);
            return page;
        }

        [Fact]
        public async Task SearchNarrowsByARoomAndATypeAtTheStandIn()
        {
            var page = await SearchAsMette();
            // The tenancy type is set before the first tick, so the query sent on that tick
            // already carries tenancytypes=1.
            checkedByName["tenancytypes"] = new List<string> { "1" };
            await Tick(page, "3 værelser");
            // Three rooms plus type 1 leaves four hits across two cities; the area tick then keeps
            // only the two Aalborg-area ones.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Nordlysvej 7, 9000 Aalborg", "Fjordparken 52, 9400 Nørresundby", "Solhavevej 25, 8000 Aarhus C", "Skovbrynet 7, 8210 Aarhus V" }, Addresses(page)), Wait);
            await Tick(page, "Aalborg og omegn");
            page.WaitForAssertion(() => Assert.Equal(new[] { "Nordlysvej 7, 9000 Aalborg", "Fjordparken 52, 9400 Nørresundby" }, Addresses(page)), Wait);
            // Pins the parameter order of the last query: roomcount=3 from the room box, areas=3
            // from the area box, and a trailing & showing more parameters follow tenancytypes.
            Assert.Contains(sent, u => u.Contains("numberofobjects=20&pageno=0&roomcount=3&areas=3&tenancytypes=1&"));
        }

        [Fact]
        public async Task DetailsAndPicturesOfATenancyOpen()
        {
            var page = await SearchAsMette();
            // The card is looked up inside the click call, because the card re-renders and an
            // element found earlier could be stale.
            await Press(page, () => Button(Card(page, "Havnegade 3"), "Mere information"));
            page.WaitForAssertion(() => Assert.Contains("Bruttohusleje", Card(page, "Havnegade 3").TextContent), Wait);
            Assert.Contains("Altan", Card(page, "Havnegade 3").TextContent);
            await Press(page, () => Button(Card(page, "Havnegade 3"), "Se flere billeder"));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("img.slider-carousel__img--dep-pics").Count), Wait);
            Assert.All(page.FindAll("img.slider-carousel__img--dep-pics"), i => Assert.StartsWith("/n/directproviders/getImage.ashx?Image=images/departments/1-3/", i.GetAttribute("src")));
        }

        [Fact]
        public async Task MapListsTheHitsAndAClickedOneOpensAndIsWished()
        {
            var page = await SearchAsMette();
            await Press(page, () => page.FindAll(".two-value-checkbox span").First(s => s.TextContent == "Kort"));
            page.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "createMarkers"), Wait);
            // The first argument of the latest createMarkers call is the hit list handed to
            // script, one marker per hit.
            var marked = (List<TenancyNemlejeBase>)JSInterop.Invocations.Last(i => i.Identifier == "createMarkers").Arguments[0];
            Assert.Equal(14, marked.Count);
            // Script hands back its own copy of the tenancy, as the browser's marker click does.
            var clicked = JsonSerializer.Deserialize<TenancyNemlejeBase>(JsonSerializer.Serialize(marked.First(t => t.Address == "Havnegade 3")));
            // HandleClick is called directly on the dispatcher in place of the script callback.
            // Because a deserialized copy is passed, the assertions only pass if the page works
            // from an instance other than the one it handed out.
            await page.InvokeAsync(() => page.Instance.HandleClick(clicked));
            Assert.Contains("Havnegade 3, 8000 Aarhus C", page.Find(".search-map__item").TextContent);
            await Press(page, () => Button(page.Find(".search-map__item"), "Tilføj til ønskeliste"));
            // The map item's button turning into Slet shows the wish was stored and the item
            // re-rendered.
            page.WaitForAssertion(() => Assert.Contains("Slet", page.Find(".search-map__item").TextContent), Wait);
        }

        [Fact]
        public async Task TheMapGetsEveryHitWhenTheAddressIsClearedWhileItIsOpen()
        {
            var page = await SearchAsMette();
            var address = page.FindComponent<Beboerweb.Client.Custom_Components.PartialViews.DebounceInputText>();
            // Invoking OnUserFinishedTyping directly skips the debounce delay, as if typing had
            // settled on "Solhavevej", which leaves 3 hits.
            await page.InvokeAsync(() => address.Instance.OnUserFinishedTyping.InvokeAsync("Solhavevej"));
            page.WaitForAssertion(() => Assert.Equal(3, Addresses(page).Length), Wait);
            await Press(page, () => page.FindAll(".two-value-checkbox span").First(s => s.TextContent == "Kort"));
            page.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "createMarkers"), Wait);
            // An empty string stands for the cleared field, which widens the search back to all 14
            // hits while the map stays open.
            await page.InvokeAsync(() => address.Instance.OnUserFinishedTyping.InvokeAsync(""));
            // The markers come after the search's last render, so this waits without one.
            Assert.True(SpinWait.SpinUntil(() => ((List<TenancyNemlejeBase>)JSInterop.Invocations.Last(i => i.Identifier == "createMarkers").Arguments[0]).Count == 14, Wait));
        }

        [Fact]
        public async Task AMemberWishesOneTenancyRemovesItAndWishesAllHits()
        {
            var page = await SearchAsMette();
            await Press(page, () => Button(Card(page, "Havnegade 3"), "Tilføj til ønskeliste"));
            page.WaitForAssertion(() => Assert.Contains("Slet", Card(page, "Havnegade 3").TextContent), Wait);
            Assert.Contains((await Get<TenantClient>().GetEGUserMemberContainer()).EnrichedWishlist, w => w.CompanyNo == 1 && w.DepartmentNo == 3 && w.Room == 2);
            await Press(page, () => Button(Card(page, "Havnegade 3"), "Slet"));
            page.WaitForAssertion(() => Assert.Contains("Tilføj til ønskeliste", Card(page, "Havnegade 3").TextContent), Wait);

            // With tenancy type 1 and three rooms, the add-all button reads "Tilføj 3 bolig(er)";
            // Single also fails if a second such button appears.
            checkedByName["tenancytypes"] = new List<string> { "1" };
            await Tick(page, "3 værelser");
            page.WaitForAssertion(() => Assert.Equal("Tilføj 3 bolig(er)", page.FindAll("button").Single(b => b.TextContent.EndsWith("bolig(er)")).TextContent), Wait);
            // The first press opens a confirmation; the second presses its "Tilføj alle boliger"
            // button.
            await Press(page, () => page.FindAll("button").Single(b => b.TextContent.EndsWith("bolig(er)")));
            await Press(page, () => page.FindAll("button").Single(b => b.TextContent.Contains("Tilføj alle boliger")));
            // Each visible card is found again by the street part of its address, before the
            // comma, and must now offer Slet.
            page.WaitForAssertion(() => Assert.All(Addresses(page), a => Assert.Contains("Slet", Card(page, a.Split(',')[0]).TextContent)), Wait);
            Assert.Equal(5, (await Get<TenantClient>().GetEGUserMemberContainer()).EnrichedWishlist.Count);
        }

        [Fact]
        public async Task AWishIsDeletedAfterTheConfirmationAndStaysDeleted()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var page = await Open<Wishlist>();
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".wishlist-card").Count), Wait);
            Assert.Contains("Solhaven", page.FindAll(".wishlist-card")[0].TextContent);
            Assert.Contains("Top 10", page.FindAll(".wishlist-card")[0].TextContent);
            await Press(page, () => Button(page.FindAll(".wishlist-card")[0], "Slet"));
            // Deleting takes two clicks: Slet reveals the "Ja, fjern" confirmation inside the same
            // card.
            await Press(page, () => Button(page.FindAll(".wishlist-card")[0], "Ja, fjern"));
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".wishlist-card")), Wait);

            var again = await Open<Wishlist>();
            again.WaitForAssertion(() => Assert.Single(again.FindAll(".wishlist-card")), Wait);
            Assert.DoesNotContain("Solhaven", again.Find(".wishlist-card").TextContent);
        }

        [Fact]
        public async Task OffersLoadTheDocumentDownloadsAndAnswersMoveThem()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var page = await Open<Offerlist>();
            page.WaitForAssertion(() => Assert.NotNull(page.Find("[id='T-1002']")), Wait);
            page.WaitForAssertion(() => Assert.Contains("Skovbrynet 11", page.Markup), Wait);
            Assert.Contains("Havnegade 3", page.Markup);

            await Press(page, () => Button(page.Find("[id='T-1001']"), "Se tilbudsdokument"));
            page.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations, i => i.Identifier == "DownloadFile"), Wait);
            // DownloadFile receives base64 content first and the file name second; the decoded
            // bytes must begin with the PDF header.
            var download = JSInterop.Invocations.First(i => i.Identifier == "DownloadFile");
            Assert.Equal("Tilbud_1-1-21.pdf", download.Arguments[1]);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String((string)download.Arguments[0])));

            await Press(page, () => Button(page.Find("[id='T-1001']"), "Accepter tilbud"));
            await Press(page, () => page.FindAll("button").First(b => b.TextContent == "Ja, accepter"));
            // An answered offer leaves the list, which is what the removed id shows.
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("[id='T-1001']")), Wait);
            await Press(page, () => Button(page.Find("[id='T-1002']"), "Afvis tilbud"));
            await Press(page, () => page.FindAll("button").First(b => b.TextContent == "Ja, afvis"));
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("[id='T-1002']")), Wait);

            var offers = Get<WishlistOfferlistClient>();
            // An accepted offer moves to in progress with Answer "Ja"; a declined one moves to
            // answered with "Nej".
            Assert.Contains(await offers.GetInprogressOffers(), o => o.OfferId == "T-1001" && o.Answer == "Ja");
            Assert.Contains(await offers.GetAnsweredOffers(), o => o.OfferId == "T-1002" && o.Answer == "Nej");
        }

        [Fact]
        public async Task WithSigningTheAcceptGivesASigningLinkWhoseReturnAcceptsTheOffer()
        {
            Store.Data.Settings["UsePenneoToAcceptAnswers"] = "true";
            // A tenant without the customer-name setting gets its signing links too.
            Store.Data.Settings.Remove("UsePenneoToAcceptCustomername");
            await LoginAsync("member@example.com", "Member1234!");
            var page = await Open<Offerlist>();
            page.WaitForAssertion(() => Assert.NotNull(page.Find("[id='T-1001']")), Wait);
            await Press(page, () => Button(page.Find("[id='T-1001']"), "Accepter tilbud"));
            // With signing on, no direct "Ja, accepter" button appears; acceptance goes through
            // "Forbered dokument" instead.
            Assert.Empty(page.FindAll("button").Where(b => b.TextContent == "Ja, accepter"));
            await Press(page, () => page.FindAll("button").First(b => b.TextContent == "Forbered dokument"));
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("a[href*='acceptoffer=']")), Wait);
            var link = page.Find("a[href*='acceptoffer=']").GetAttribute("href");
            // The return link carries acceptoffer=1-1-21, the same token as the offer document's
            // file name.
            Assert.Equal("http://localhost/offerlist?acceptoffer=1-1-21", link);
            // Until the link is followed, the offer is not yet answered.
            Assert.DoesNotContain(await Get<WishlistOfferlistClient>().GetInprogressOffers(), o => o.OfferId == "T-1001");

            // Navigating to the link and then rendering the page again lets it read acceptoffer
            // from the URL; the success toast and the "Ja" answer show the offer was accepted.
            Get<NavigationManager>().NavigateTo(link);
            var back = await Open<Offerlist>();
            back.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Type == MatBlazor.MatToastType.Success), Wait);
            Assert.Contains(await Get<WishlistOfferlistClient>().GetInprogressOffers(), o => o.OfferId == "T-1001" && o.Answer == "Ja");
        }

        // ----- the rules the jobs rest on -----

        [Fact]
        public async Task FiltersBecomeTheQueryAndOnlyTheAllResultsSearchAddsToTheWishlist()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var form = new TenancySearchFormObject
            {
                numberofobjects = 20, pageno = 1, rooms = new List<string> { "0", "2", "3" }, areas = new List<string>(), petOptions = new List<string>(),
                municipalities = new List<string> { "751" }, cities = new List<string> { "Aarhus C" }, tenancytypes = new List<string> { "1", "2" },
                apartmenttypes = new List<string>(), premistypes = new List<string> { "2" }, availonly = true, petsvalue = 1, addall = true,
                addressSearch = "Solhavevej", sqmmin = 30, rentmax = 6000
            };
            var client = Get<TenanciesClient>();
            var page2 = await client.searchTenancies(form);
            // Decoding lets "Aarhus C" compare with its space. The paged query drops room "0",
            // leaves out the empty lists, maps premistypes to premis and petsvalue 1 to pets=1,
            // and sends nothing for addall.
            Assert.Equal("/n/Directproviders/searchTenancies.ashx?set=base&numberofobjects=20&pageno=1&roomcount=2,3&municipalities=751&cities=Aarhus C&tenancytypes=1,2&premis=2&availonly=true&pets=1&address=Solhavevej&sqmmin=30&rentmax=6000",
                Uri.UnescapeDataString(sent.Last()));
            // The single matching tenancy sits on page 0, so page 1 comes back empty.
            Assert.Equal(0, page2.Tenancies.Count);

            form.petOptions = new List<string> { "3" };
            var all = await client.searchTenanciesAllResults(form);
            // The all-results query has no paging, takes pets=3 from petOptions and places it
            // right after roomcount, and adds addalltowishlist=true.
            Assert.Equal("/n/Directproviders/searchTenancies.ashx?set=base&roomcount=2,3&pets=3&municipalities=751&cities=Aarhus C&tenancytypes=1,2&premis=2&availonly=true&addalltowishlist=true&address=Solhavevej&sqmmin=30&rentmax=6000",
                Uri.UnescapeDataString(sent.Last()));
            // Solhavevej 21 (2 rooms, cats, lift, free from March) is the one hit, and it was already wished.
            Assert.Equal(new[] { "Solhavevej 21" }, all.Tenancies.Select(t => t.Address));
            // The tenancy was already wished, so the server marks it onwishlist.
            Assert.Equal("onwishlist", all.Tenancies[0].UserStatus);
        }

        [Fact]
        public async Task TheAddressNeedsTwoLettersNoHitsShowTheTextAndMoreHitsThanAPageGiveAPager()
        {
            // Seed data is changed under Store.Gate.
            lock (Store.Gate)
            {
                // The JSON round trip yields independent copies, so the +100 renumbering leaves
                // the originals intact. Doubling the seed gives 28 hits: a first page of 20 and a
                // second page of 8.
                var copies = Store.Data.Tenancies.Select(t => JsonSerializer.Deserialize<SeedTenancy>(JsonSerializer.Serialize(t))).ToList();
                copies.ForEach(t => t.TenancyNo += 100);
                Store.Data.Tenancies.AddRange(copies);
            }
            await LoginAsync("member@example.com", "Member1234!");
            var page = await Open<SearchTenancies>();
            page.WaitForAssertion(() => Assert.Equal(20, Addresses(page).Length), Wait);
            // The counter's strong element holds the page count, 2; after paging, its span holds
            // the current page, also 2.
            Assert.Equal("2", page.Find(".m-page-switcher__counter strong").TextContent);
            await Press(page, () => page.FindAll(".m-page-switcher button").Last());
            page.WaitForAssertion(() => Assert.Equal(8, Addresses(page).Length), Wait);
            Assert.Equal("2", page.Find(".m-page-switcher__counter span").TextContent);
            // On the last page, the next button is disabled.
            Assert.True(page.FindAll(".m-page-switcher button").Last().HasAttribute("disabled"));

            var address = page.FindComponent<Beboerweb.Client.Custom_Components.PartialViews.DebounceInputText>();
            // The single letter is below the two-letter minimum, so no address=S& request is sent
            // (checked below). "Ingenvej" then gives no hits and shows the no-results text.
            await page.InvokeAsync(() => address.Instance.OnUserFinishedTyping.InvokeAsync("S"));
            await page.InvokeAsync(() => address.Instance.OnUserFinishedTyping.InvokeAsync("Ingenvej"));
            page.WaitForAssertion(() => Assert.Contains("Der findes ingen bolig, der matcher dine søgekriterier", page.Markup), Wait);
            Assert.Empty(Addresses(page));
            Assert.DoesNotContain(sent, u => u.Contains("address=S&"));
        }

        [Fact]
        public async Task OnlyActiveMembersOfTheRightCompanyAndTypeMayWish()
        {
            await LoginAsync("tenant@example.com", "Test1234!");
            var page = await Open<SearchTenancies>();
            page.WaitForAssertion(() => Assert.Equal(14, Addresses(page).Length), Wait);
            // Tina: active for family homes of company 1 only.
            Assert.False(Button(Card(page, "Solhavevej 21"), "Tilføj til ønskeliste").HasAttribute("disabled"));
            Assert.True(Button(Card(page, "Solhavevej 31"), "Kan ikke tilføjes").HasAttribute("disabled"));
            Assert.True(Button(Card(page, "Fjordparken 52"), "Kan ikke tilføjes").HasAttribute("disabled"));
            // While the membership is active, the wishlist link carries no aria-disabled
            // attribute.
            Assert.Null(page.Find("a[href='/wishlist']").GetAttribute("aria-disabled"));

            // Setting every membership's Status to "1" is what this test treats as passive; the
            // next render greys out the wishlist link and removes the wish buttons.
            lock (Store.Gate) Store.Data.Users.Single(u => u.Email == "tenant@example.com").Memberships.ForEach(m => m.Status = "1");
            var passive = await Open<SearchTenancies>();
            passive.WaitForAssertion(() => Assert.Equal(14, Addresses(passive).Length), Wait);
            Assert.Equal("true", passive.Find("a.search-tenancies__btn.disabled").GetAttribute("aria-disabled"));
            Assert.DoesNotContain(passive.FindAll("button"), b => b.TextContent.Contains("Tilføj til ønskeliste"));
            // The server refuses the wish too, not only the UI.
            var refused = await Get<WishlistOfferlistClient>().addOrRemoveFromWishList(new TenancyNemlejeBase { CompanyNo = 1, DepartmentNo = 1, TenancyNo = 21 }, true);
            Assert.False(refused.Succes);
        }

        [Fact]
        public async Task AnswersNeedAnUnansweredOfferBeforeItsDeadlineAndTheReturnLinkOnlyAcceptsListedOffers()
        {
            // Moves T-1002's deadline to yesterday, so answering it must fail.
            lock (Store.Gate) Store.Data.Users.Single(u => u.Email == "member@example.com").Offers.Single(o => o.OfferId == "T-1002").Deadline = DateTime.Now.AddDays(-1);
            await LoginAsync("member@example.com", "Member1234!");
            // 2-1-99 names no listed offer, so returning with it accepts nothing and both offers
            // stay unanswered.
            Get<NavigationManager>().NavigateTo("/offerlist?acceptoffer=2-1-99");
            var page = await Open<Offerlist>();
            page.WaitForAssertion(() => Assert.NotNull(page.Find("[id='T-1002']")), Wait);
            page.WaitForAssertion(() => Assert.Contains("Du svarede", page.Markup), Wait);
            Assert.Equal(2, (await Get<WishlistOfferlistClient>().GetUnansweredOffers()).Count);

            await Press(page, () => Button(page.Find("[id='T-1002']"), "Accepter tilbud"));
            await Press(page, () => page.FindAll("button").First(b => b.TextContent == "Ja, accepter"));
            // The late accept ends in a danger toast, and T-1002 stays on the list.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Type == MatBlazor.MatToastType.Danger), Wait);
            Assert.NotNull(page.Find("[id='T-1002']"));
            var offers = Get<WishlistOfferlistClient>();
            // "maybe" is refused, accept succeeds, and a later decline of the same offer is
            // refused once it is answered. The accept lands on T-1001 with AnswerCode "J".
            Assert.False((await offers.AnswerOffers(new MemberOffer { TenancyNo = 21 }, "maybe")).IsSuccess);
            Assert.True((await offers.AnswerOffers(new MemberOffer { TenancyNo = 21 }, "accept")).IsSuccess);
            Assert.False((await offers.AnswerOffers(new MemberOffer { TenancyNo = 21 }, "decline")).IsSuccess);
            Assert.Equal("J", (await offers.GetInprogressOffers()).Single(o => o.OfferId == "T-1001").AnswerCode);
        }

        /// <summary>Answers getSelectedValuesByName from the test's checked inputs (none by default).</summary>
        private class CheckedInputs : JSRuntimeInvocationHandlerBase<List<string>>
        {
            private readonly Dictionary<string, List<string>> values;

            /// <summary>
            /// The predicate makes this handler answer only getSelectedValuesByName invocations.
            /// </summary>
            public CheckedInputs(Dictionary<string, List<string>> values) : base(i => i.Identifier == "getSelectedValuesByName", false)
            {
                this.values = values;
            }

            /// <summary>
            /// The first argument is the name attribute; a name with no entry gets a new empty
            /// list, so the page sees nothing selected.
            /// </summary>
            protected override Task<List<string>> HandleAsync(JSRuntimeInvocation invocation) =>
                Task.FromResult(values.GetValueOrDefault((string)invocation.Arguments[0], new List<string>()));
        }
    }
}
