/*
 * Renders a consent page where a signed-in user reviews consents, answers them, and fills in a
 * missing mobile number, email or CPR number. OnInitializedAsync reads the tenant settings, loads
 * the user, their consents and consent info, then sets the three "has" flags through
 * checkMemberInfo. BuildRenderTree draws everything from the component fields. The answer methods
 * send each change through ConsentClient, refetch the consent list and call StateHasChanged. Once
 * no reply is left unanswered, a JavaScript function reactivates the page header that was disabled
 * on load.
 */
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NemLeje = Beboerweb.Shared.Models.NemLeje;



namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Routable page built by hand in BuildRenderTree, with no Razor markup. It inherits
    /// CurrentLanguageHashtable from LanguageSettingsComponent, and every localized label and
    /// message is looked up there by key.
    /// </summary>
    [Route("/consent")]
    public class Consent : LanguageSettingsComponent
    {

        /// <summary>
        /// Read only once, in OnInitializedAsync, to get the disableConsent flag from the settings
        /// hashtable.
        /// </summary>
        [Inject]
        private ITenantSettingsClient settingsClient { get; set; }

        [Inject]
        IMatToaster Toaster { get; set; }

        [Inject]
        IJSRuntime JSRuntime { get; set; }

        [Inject]
        NavigationManager navigationManager { get; set; }
        [Inject]
        ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Sends answers and fetches consent lists after a save; tenantClient covers the initial
        /// load, user data and contact or CPR saves.
        /// </summary>
        [Inject]
        ConsentClient consentClient { get; set; }

        /// <summary>
        /// Loads the user, the member container and the first consent list, and saves CPR and
        /// contact info.
        /// </summary>
        [Inject]
        TenantClient tenantClient { get; set; }

        /// <summary>
        /// Consent list drawn as accordion panels. Every save replaces it with a freshly fetched
        /// list, so reply objects held from an earlier render are not the ones now in the list.
        /// </summary>
        List<NemLeje.Consent> consents = new List<NemLeje.Consent>();
        /// <summary>
        /// Current user container; the mobile and email text fields write straight into it, and
        /// SaveMemberInfo posts it whole. OnInitializedAsync treats a null result or a null
        /// PasswordEnc as not logged in.
        /// </summary>
        NemLeje.EgUserContainer egusercontainer = new NemLeje.EgUserContainer();
        /// <summary>
        /// Filled by checkMemberInfo; its CprNo, Email and MobilePhone decide which
        /// personal-information fields are shown.
        /// </summary>
        NemLeje.MemberContainer member = new NemLeje.MemberContainer();
        /// <summary>
        /// Its hasUnansweredConsents drives the intro text and whether the header shows the profile
        /// button; its hasCpr is the CPR fallback when no Member record exists.
        /// </summary>
        NemLeje.ConsentInfo consentInfo = new NemLeje.ConsentInfo();

        /// <summary>
        /// Bound to the CPR field and the confirm field; SaveCpr saves only when the two strings
        /// are exactly equal.
        /// </summary>
        private string cpr1 = String.Empty;
        private string cpr2 = String.Empty;
        /// <summary>
        /// The three flags below are set only by checkMemberInfo, or by a successful SaveCpr, and
        /// gate both the personal-info panel and the accept-all button.
        /// </summary>
        bool userHasCPR = false;
        bool userHasEmail = false;
        bool userHasMobile = false;


        /// <summary>
        /// Guid of the consent panel that is open; empty means none. It is also passed to
        /// GetCurrentEGUserConsent on several refetches.
        /// </summary>
        private string selectedGUID = String.Empty;
        /// <summary>
        /// Starts true, so the first render shows placeholder panels until OnInitializedAsync
        /// finishes loading. The save methods set it back to true while they reload.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// When true, no consent content or placeholders are drawn and the header always offers the
        /// profile link.
        /// </summary>
        private bool disableConsent = false;
        /// <summary>
        /// Set true in OnInitializedAsync when consents are enabled.
        /// </summary>
        private bool showconsentButton = false;

        /// <summary>
        /// Green primary theme wrapped around the save and accept-all buttons via MatThemeProvider.
        /// </summary>
        private MatTheme consentTheme = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white"
        };

        /// <summary>
        /// Blazor diffs by these fixed sequence numbers, so each one must stay a literal that is
        /// unique within the method. Items inside loops reuse the same number on each pass, which
        /// Blazor allows. Open and Close calls must pair exactly, or the tree is malformed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minbolig consent");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");
            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "componentX itemlist-componentX cases-componentX department-header");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "mat-layout-grid");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "mat-layout-grid-inner");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4 mat-layout-grid-cell-span-4__custom");
            builder.OpenComponent<HeaderBlock>(12);
            builder.AddAttribute(13, "IconName", "fa-user");
            builder.AddAttribute(14, "IconSize", "fa-4x");
            builder.AddAttribute(15, "Title", CurrentLanguageHashtable["CONSENT"].ToString());
            builder.AddAttribute(16, "Class", "consent");
            // The header's child content is only the profile button, and it is shown when nothing
            // is left unanswered or consents are disabled.
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                // A user with unanswered consents is kept on this page, so no link away is offered
                // until they have answered.
                if (!consentInfo.hasUnansweredConsents || disableConsent)
                {
                    headerBuilder.OpenComponent<MatButton>(18);
                    headerBuilder.AddAttribute(19, "Link", "/profile");
                    headerBuilder.AddAttribute(20, "Outlined", true);
                    headerBuilder.AddAttribute(21, "Class", "consent__btn-header");
                    headerBuilder.AddAttribute(22, "Label", CurrentLanguageHashtable["SEEMYPROFILE"].ToString());
                    headerBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8 wrap-section consent__span-8");
            // Three outcomes: loaded and enabled shows the real content, loading and enabled shows
            // placeholder panels, and disabled leaves the grid cell empty in both states.
            if (!isLoading)
            {
                if (!disableConsent)
                {
                    builder.OpenElement(25, "section");
                    builder.AddAttribute(26, "role", "contentinfo");
                    builder.AddAttribute(27, "aria-label", "list of consents");

                    // The first intro text appears only while some consent still awaits an answer.
                    if (consentInfo.hasUnansweredConsents)
                    {
                        builder.OpenElement(28, "div");
                        builder.AddAttribute(29, "class", "consent__text-area");
                        builder.AddContent(30, CurrentLanguageHashtable["CONSENTTEXT1"]);
                        builder.AddMarkupContent(31, "<br>");
                        builder.CloseElement();
                    }

                    builder.OpenElement(32, "div");
                    builder.AddAttribute(33, "class", "consent__text-area");
                    builder.AddContent(34, CurrentLanguageHashtable["CONSENTTEXT2"]);
                    // Accept-all is offered only when mobile, email and CPR are all present and at
                    // least one consent exists. Answering yes can be refused when one of these is
                    // missing, as the server messages handled in answerConsent show.
                    if (userHasCPR && userHasEmail && userHasMobile && consents.Any())
                    {
                        builder.OpenComponent<MatThemeProvider>(35);
                        builder.AddAttribute(36, "Theme", consentTheme);
                        builder.AddAttribute(37, "ChildContent", (RenderFragment)(themeBuilder =>
                        {
                            themeBuilder.OpenComponent<MatButton>(38);
                            themeBuilder.AddAttribute(39, "Class", "consent__text-area__btn");
                            // The handler is async void, so the click returns at once and the
                            // method refreshes the page itself with StateHasChanged.
                            themeBuilder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => iDoNotCareAboutGDPRSoPleaseJustLetMeAcceptAll()));
                            themeBuilder.AddAttribute(41, "Raised", true);
                            themeBuilder.AddAttribute(42, "Label", CurrentLanguageHashtable["SAYYESTOTHEDRESS"].ToString());
                            themeBuilder.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                    builder.CloseElement();

                    // Multi allows more than one panel to be open, but each consent panel's
                    // Expanded comes from selectedGUID, so at most one consent panel is open after
                    // a render.
                    builder.OpenComponent<MatAccordion>(43);
                    builder.AddAttribute(44, "Multi", true);
                    builder.AddAttribute(45, "ChildContent", (RenderFragment)(accordionBuilder =>
                    {
                        // The personal-information panel appears when any of the three items is
                        // missing, and inside it only the missing fields are drawn.
                        if (!userHasCPR || !userHasEmail || !userHasMobile)
                        {
                            accordionBuilder.OpenComponent<MatExpansionPanel>(46);
                            accordionBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(panelBuilder =>
                            {
                                panelBuilder.OpenComponent<MatExpansionPanelSummary>(48);
                                panelBuilder.AddAttribute(49, "Class", "consent__panelSummary");
                                panelBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(summaryBuilder =>
                                {
                                    summaryBuilder.OpenComponent<MatExpansionPanelHeader>(51);
                                    summaryBuilder.AddAttribute(52, "Class", "consent__header");
                                    summaryBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(headerTextBuilder =>
                                    {
                                        headerTextBuilder.OpenElement(54, "span");
                                        headerTextBuilder.AddAttribute(55, "class", "consent__panelHeader");
                                        headerTextBuilder.AddMarkupContent(56, "<span class=\"fas fa-exclamation-circle consent__alert-icon\"></span>");
                                        headerTextBuilder.OpenElement(57, "span");
                                        headerTextBuilder.AddAttribute(58, "class", "consent__panelHeader-text");
                                        headerTextBuilder.AddContent(59, CurrentLanguageHashtable["REGISTER_PERSONAL_INFORMATION"]);
                                        headerTextBuilder.CloseElement();
                                        headerTextBuilder.CloseElement();
                                    }));
                                    summaryBuilder.CloseComponent();
                                }));
                                panelBuilder.CloseComponent();

                                panelBuilder.OpenComponent<MatExpansionPanelDetails>(60);
                                panelBuilder.AddAttribute(61, "ChildContent", (RenderFragment)(detailsBuilder =>
                                {
                                    detailsBuilder.OpenElement(62, "div");
                                    detailsBuilder.AddAttribute(63, "class", "consent__panelDetails");
                                    detailsBuilder.OpenElement(64, "p");
                                    detailsBuilder.AddContent(65, CurrentLanguageHashtable["SUBMIT_SOCIAL_SECURITY"]);
                                    detailsBuilder.CloseElement();
                                    detailsBuilder.OpenElement(66, "form");
                                    // Stops the browser from submitting the form; saving happens
                                    // only through the buttons' Blazor callbacks.
                                    detailsBuilder.AddAttribute(67, "onsubmit", "return false");

                                    // Mobile field, bound to egusercontainer.MobilePhone.
                                    if (!userHasMobile)
                                    {
                                        detailsBuilder.OpenElement(68, "fieldset");
                                        detailsBuilder.AddAttribute(69, "class", "consent__fieldset fieldset-cons-mobile");
                                        detailsBuilder.OpenElement(70, "div");
                                        detailsBuilder.AddAttribute(71, "class", "consent__fieldset-inner");
                                        detailsBuilder.AddMarkupContent(72, "<span class=\"form-icon fa-lg far fa-phone\"></span>");
                                        detailsBuilder.OpenComponent<MatTextField<string>>(73);
                                        detailsBuilder.AddAttribute(74, "Class", "consent__textField custom-textfield-transparent");
                                        detailsBuilder.AddAttribute(75, "Id", "cons-mobile");
                                        detailsBuilder.AddAttribute(76, "InputClass", "input-cons-js");
                                        detailsBuilder.AddAttribute(77, "Label", "Mobil");
                                        detailsBuilder.AddAttribute(78, "Type", "number");
                                        detailsBuilder.AddAttribute(79, "Required", true);
                                        detailsBuilder.AddAttribute(80, "Value", egusercontainer.MobilePhone);
                                        // ValueChanged writes the typed text into egusercontainer,
                                        // and ValueExpression gives MatTextField the bound member
                                        // for its validation hooks.
                                        detailsBuilder.AddAttribute(81, "ValueChanged", EventCallback.Factory.Create<string>(this, value => egusercontainer.MobilePhone = value));
                                        detailsBuilder.AddAttribute(82, "ValueExpression", (Expression<Func<string>>)(() => egusercontainer.MobilePhone));
                                        detailsBuilder.CloseComponent();
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.OpenElement(83, "span");
                                        detailsBuilder.AddAttribute(84, "class", "consent__error error-cons-mobile");
                                        detailsBuilder.AddContent(85, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.CloseElement();

                                        detailsBuilder.OpenComponent<MatThemeProvider>(86);
                                        detailsBuilder.AddAttribute(87, "Theme", consentTheme);
                                        detailsBuilder.AddAttribute(88, "ChildContent", (RenderFragment)(buttonBuilder =>
                                        {
                                            buttonBuilder.OpenComponent<MatButton>(89);
                                            buttonBuilder.AddAttribute(90, "Class", "consent__btn");
                                            // SaveMemberInfo posts the whole egusercontainer, so
                                            // the mobile and email buttons both save whatever is
                                            // typed in both fields.
                                            buttonBuilder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveMemberInfo));
                                            buttonBuilder.AddAttribute(92, "Id", "cons-mobile-submitBtn");
                                            buttonBuilder.AddAttribute(93, "Raised", true);
                                            buttonBuilder.AddAttribute(94, "Label", CurrentLanguageHashtable["SAVE_PHONENUMBER"].ToString());
                                            buttonBuilder.CloseComponent();
                                        }));
                                        detailsBuilder.CloseComponent();
                                    }

                                    // Email field; same binding pattern as mobile, on
                                    // egusercontainer.Email.
                                    if (!userHasEmail)
                                    {
                                        detailsBuilder.OpenElement(95, "fieldset");
                                        detailsBuilder.AddAttribute(96, "class", "consent__fieldset fieldset-cons-email");
                                        detailsBuilder.OpenElement(97, "div");
                                        detailsBuilder.AddAttribute(98, "class", "consent__fieldset-inner");
                                        detailsBuilder.AddMarkupContent(99, "<span class=\"form-icon fa-lg far fa-envelope\"></span>");
                                        detailsBuilder.OpenComponent<MatTextField<string>>(100);
                                        detailsBuilder.AddAttribute(101, "Class", "consent__textField custom-textfield-transparent");
                                        detailsBuilder.AddAttribute(102, "Id", "cons-email");
                                        detailsBuilder.AddAttribute(103, "InputClass", "input-cons-js");
                                        detailsBuilder.AddAttribute(104, "Label", "e-mail");
                                        detailsBuilder.AddAttribute(105, "Type", "email");
                                        detailsBuilder.AddAttribute(106, "Required", true);
                                        detailsBuilder.AddAttribute(107, "Value", egusercontainer.Email);
                                        detailsBuilder.AddAttribute(108, "ValueChanged", EventCallback.Factory.Create<string>(this, value => egusercontainer.Email = value));
                                        detailsBuilder.AddAttribute(109, "ValueExpression", (Expression<Func<string>>)(() => egusercontainer.Email));
                                        detailsBuilder.CloseComponent();
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.OpenElement(110, "span");
                                        detailsBuilder.AddAttribute(111, "class", "consent__error error-cons-email");
                                        detailsBuilder.AddContent(112, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.CloseElement();

                                        detailsBuilder.OpenComponent<MatThemeProvider>(113);
                                        detailsBuilder.AddAttribute(114, "Theme", consentTheme);
                                        detailsBuilder.AddAttribute(115, "ChildContent", (RenderFragment)(buttonBuilder =>
                                        {
                                            buttonBuilder.OpenComponent<MatButton>(116);
                                            buttonBuilder.AddAttribute(117, "Class", "consent__btn");
                                            buttonBuilder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveMemberInfo));
                                            buttonBuilder.AddAttribute(119, "Id", "cons-email-submitBtn");
                                            buttonBuilder.AddAttribute(120, "Raised", true);
                                            buttonBuilder.AddAttribute(121, "Label", CurrentLanguageHashtable["SAVE_EMAIL"].ToString());
                                            buttonBuilder.CloseComponent();
                                        }));
                                        detailsBuilder.CloseComponent();
                                    }

                                    // CPR field and confirm field; they are saved through SaveCpr,
                                    // not SaveMemberInfo.
                                    if (!userHasCPR)
                                    {
                                        detailsBuilder.OpenElement(122, "fieldset");
                                        detailsBuilder.AddAttribute(123, "class", "consent__fieldset fieldset-cons-cpr1 fieldset-cons-cpr2");
                                        detailsBuilder.OpenElement(124, "div");
                                        detailsBuilder.AddAttribute(125, "class", "consent__fieldset-inner");
                                        detailsBuilder.AddMarkupContent(126, "<span class=\"form-icon fa-lg far fa-user\"></span>");

                                        detailsBuilder.OpenComponent<MatTextField<string>>(127);
                                        detailsBuilder.AddAttribute(128, "Class", "consent__textField custom-textfield-transparent");
                                        detailsBuilder.AddAttribute(129, "Id", "cons-cpr1");
                                        detailsBuilder.AddAttribute(130, "InputClass", "input-cons-js cpr-js");
                                        detailsBuilder.AddAttribute(131, "Label", CurrentLanguageHashtable["CPR_NUMBER"].ToString());
                                        // seeCpr switches the input between password and text so
                                        // the user can reveal what they typed; the eye icon below
                                        // toggles it.
                                        detailsBuilder.AddAttribute(132, "Type", seeCpr ? "text" : "password");
                                        detailsBuilder.AddAttribute(133, "Required", true);
                                        detailsBuilder.AddAttribute(134, "FullWidth", true);
                                        detailsBuilder.AddAttribute(135, "Value", cpr1);
                                        // Binds to cpr1, which SaveCpr compares with cpr2.
                                        detailsBuilder.AddAttribute(136, "ValueChanged", EventCallback.Factory.Create<string>(this, value => cpr1 = value));
                                        detailsBuilder.AddAttribute(137, "ValueExpression", (Expression<Func<string>>)(() => cpr1));
                                        detailsBuilder.AddAttribute(138, "ChildContent", (RenderFragment)(iconBuilder =>
                                        {
                                            iconBuilder.OpenElement(139, "span");
                                            // Clicking the icon flips seeCpr; the icon class then
                                            // shows the opposite state, fa-eye-slash while the
                                            // text is visible.
                                            iconBuilder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showCpr()));
                                            iconBuilder.AddAttribute(141, "class", "consent__icon-cpr fas " + (seeCpr ? "fa-eye-slash" : "fa-eye"));
                                            iconBuilder.CloseElement();
                                        }));
                                        detailsBuilder.CloseComponent();

                                        detailsBuilder.OpenComponent<MatTextField<string>>(142);
                                        detailsBuilder.AddAttribute(143, "Class", "consent__textField custom-textfield-transparent");
                                        detailsBuilder.AddAttribute(144, "Id", "cons-cpr2");
                                        detailsBuilder.AddAttribute(145, "InputClass", "input-cons-js cpr-js");
                                        detailsBuilder.AddAttribute(146, "Label", CurrentLanguageHashtable["CONFIRM_CPR_NUMBER"].ToString());
                                        // The confirm field has its own visibility flag, seeCprB,
                                        // so each field is revealed separately.
                                        detailsBuilder.AddAttribute(147, "Type", seeCprB ? "text" : "password");
                                        detailsBuilder.AddAttribute(148, "Required", true);
                                        detailsBuilder.AddAttribute(149, "FullWidth", true);
                                        detailsBuilder.AddAttribute(150, "Value", cpr2);
                                        detailsBuilder.AddAttribute(151, "ValueChanged", EventCallback.Factory.Create<string>(this, value => cpr2 = value));
                                        detailsBuilder.AddAttribute(152, "ValueExpression", (Expression<Func<string>>)(() => cpr2));
                                        detailsBuilder.AddAttribute(153, "ChildContent", (RenderFragment)(iconBuilder =>
                                        {
                                            iconBuilder.OpenElement(154, "span");
                                            iconBuilder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => showCprB()));
                                            iconBuilder.AddAttribute(156, "class", "consent__icon-cpr fas " + (seeCprB ? "fa-eye-slash" : "fa-eye"));
                                            iconBuilder.CloseElement();
                                        }));
                                        detailsBuilder.CloseComponent();

                                        detailsBuilder.CloseElement();
                                        detailsBuilder.OpenElement(157, "span");
                                        detailsBuilder.AddAttribute(158, "class", "consent__error error-cons-cpr1 error-cons-cpr2");
                                        // The error span always holds the CPRNOMATCH text; SaveCpr
                                        // reports a mismatch by toast.
                                        detailsBuilder.AddContent(159, CurrentLanguageHashtable["CPRNOMATCH"]);
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.CloseElement();

                                        detailsBuilder.OpenComponent<MatThemeProvider>(160);
                                        detailsBuilder.AddAttribute(161, "Theme", consentTheme);
                                        detailsBuilder.AddAttribute(162, "ChildContent", (RenderFragment)(buttonBuilder =>
                                        {
                                            buttonBuilder.OpenComponent<MatButton>(163);
                                            buttonBuilder.AddAttribute(164, "Class", "consent__btn");
                                            // Unlike the other two buttons, this one calls
                                            // SaveCpr, which checks that cpr1 and cpr2 match.
                                            buttonBuilder.AddAttribute(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveCpr));
                                            buttonBuilder.AddAttribute(166, "Id", "cons-cpr1-submitBtn");
                                            buttonBuilder.AddAttribute(167, "Raised", true);
                                            buttonBuilder.AddAttribute(168, "Label", CurrentLanguageHashtable["SAVE_CPR_NUMBER"].ToString());
                                            buttonBuilder.CloseComponent();
                                        }));
                                        detailsBuilder.CloseComponent();
                                    }

                                    detailsBuilder.CloseElement();
                                    detailsBuilder.CloseElement();
                                }));
                                panelBuilder.CloseComponent();
                            }));
                            accordionBuilder.CloseComponent();
                        }

                        // Only consents that have possibilities and whose definition has started
                        // and not yet expired get a panel; the rest are not drawn.
                        foreach (NemLeje.Consent consent in consents)
                        {
                            if (consent.hasPossibilities && consent.definitionNotExpired && consent.definitionStarted)
                            {
                                accordionBuilder.OpenComponent<MatExpansionPanel>(169);
                                // A panel is open only when its guid equals selectedGUID, so
                                // opening one closes any other consent panel on the next render.
                                accordionBuilder.AddAttribute(170, "Expanded", consent.guid == selectedGUID);
                                // The new bool is ignored; setSelectedPanel toggles selectedGUID
                                // instead, which also closes the panel when it is clicked again.
                                accordionBuilder.AddAttribute(171, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, () => setSelectedPanel(consent)));
                                accordionBuilder.AddAttribute(172, "ChildContent", (RenderFragment)(panelBuilder =>
                                {
                                    panelBuilder.OpenComponent<MatExpansionPanelSummary>(173);
                                    panelBuilder.AddAttribute(174, "Class", "consent__panelSummary");
                                    panelBuilder.AddAttribute(175, "ChildContent", (RenderFragment)(summaryBuilder =>
                                    {
                                        summaryBuilder.OpenElement(176, "div");
                                        summaryBuilder.AddAttribute(177, "class", "consent__header-switch");
                                        summaryBuilder.OpenComponent<MatSlideToggle<bool>>(178);
                                        // The header switch shows AllYesOrNotApplicable for the
                                        // whole consent.
                                        summaryBuilder.AddAttribute(179, "Value", consent.AllYesOrNotApplicable);
                                        // Always passes 3 plus the switch's current state.
                                        // answerConsentAllReplies turns that into 4 when the state
                                        // is true, so an on switch sets the replies to no and an
                                        // off switch sets them to yes.
                                        summaryBuilder.AddAttribute(180, "ValueChanged", EventCallback.Factory.Create<bool>(this, () => answerConsentAllReplies(consent, 3, consent.AllYesOrNotApplicable)));
                                        summaryBuilder.CloseComponent();
                                        summaryBuilder.CloseElement();

                                        summaryBuilder.OpenComponent<MatExpansionPanelHeader>(181);
                                        summaryBuilder.AddAttribute(182, "Class", "consent__header");
                                        summaryBuilder.AddAttribute(183, "ChildContent", (RenderFragment)(headerTextBuilder =>
                                        {
                                            headerTextBuilder.OpenElement(184, "span");
                                            headerTextBuilder.AddAttribute(185, "class", "consent__panelHeader-text");
                                            headerTextBuilder.AddContent(186, consent.title);
                                            headerTextBuilder.CloseElement();
                                            headerTextBuilder.OpenElement(187, "span");
                                            headerTextBuilder.AddAttribute(188, "class", "consent__info");
                                            // One icon and text per reply, so the header sums up
                                            // every reply's state without opening the panel.
                                            foreach (NemLeje.ConsentReply c in consent.replies)
                                            {
                                                // Codes 2, 3 and 4 map to the unanswered, yes and no
                                                // icons, matching the UNANSWERED, YES and NO labels
                                                // in the details list. Any other code gets no icon,
                                                // but its text is still written.
                                                switch (c.reply)
                                                {
                                                    case 2:
                                                        headerTextBuilder.AddMarkupContent(189, "<span class=\"fa-question consent__icon\"></span>");
                                                        break;
                                                    case 3:
                                                        headerTextBuilder.AddMarkupContent(190, "<span class=\"fa-check consent__icon\"></span>");
                                                        break;
                                                    case 4:
                                                        headerTextBuilder.AddMarkupContent(191, "<span class=\"fa-times consent__icon\"></span>");
                                                        break;
                                                }
                                                headerTextBuilder.OpenElement(192, "span");
                                                headerTextBuilder.AddAttribute(193, "class", "consent__replyText");
                                                headerTextBuilder.AddContent(194, c.replyText);
                                                headerTextBuilder.CloseElement();
                                            }
                                            headerTextBuilder.CloseElement();
                                        }));
                                        summaryBuilder.CloseComponent();
                                    }));
                                    panelBuilder.CloseComponent();

                                    panelBuilder.OpenComponent<MatExpansionPanelDetails>(195);
                                    panelBuilder.AddAttribute(196, "ChildContent", (RenderFragment)(detailsBuilder =>
                                    {
                                        detailsBuilder.OpenElement(197, "div");
                                        detailsBuilder.AddAttribute(198, "class", "consent__panelDetails2");
                                        detailsBuilder.OpenElement(199, "h3");
                                        detailsBuilder.AddContent(200, consent.title);
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.OpenElement(201, "div");
                                        detailsBuilder.AddAttribute(202, "class", "content-text");
                                        // Description comes from consentDefRaw and is added as
                                        // text, not as markup.
                                        detailsBuilder.AddContent(203, consent.consentDefRaw.Description);
                                        detailsBuilder.CloseElement();
                                        detailsBuilder.OpenComponent<MatList>(204);
                                        detailsBuilder.AddAttribute(205, "ChildContent", (RenderFragment)(listBuilder =>
                                        {
                                            // Held so that no divider is drawn after the last
                                            // reply.
                                            NemLeje.ConsentReply lastReply = consent.replies.LastOrDefault();
                                            foreach (NemLeje.ConsentReply reply in consent.replies)
                                            {
                                                listBuilder.OpenElement(206, "li");
                                                listBuilder.OpenElement(207, "div");
                                                listBuilder.AddAttribute(208, "class", "consent__item");
                                                listBuilder.OpenElement(209, "div");
                                                listBuilder.AddAttribute(210, "class", "consent__item-text");
                                                listBuilder.OpenElement(211, "h4");
                                                listBuilder.AddAttribute(212, "class", "consent__item-title");
                                                listBuilder.AddContent(213, CurrentLanguageHashtable["COMMUNICATIONMETHOD"]);
                                                listBuilder.AddContent(214, ": ");
                                                listBuilder.OpenElement(215, "span");
                                                listBuilder.AddContent(216, reply.replyText);
                                                listBuilder.CloseElement();
                                                listBuilder.CloseElement();

                                                listBuilder.OpenElement(217, "span");
                                                listBuilder.AddAttribute(218, "class", "consent__item-title");
                                                listBuilder.AddContent(219, CurrentLanguageHashtable["CURRENT_ANSWER"]);
                                                listBuilder.AddContent(220, ":");
                                                // Shows the current answer in words, using the same
                                                // code mapping as the header icons.
                                                switch (reply.reply)
                                                {
                                                    case 2:
                                                        listBuilder.OpenElement(221, "span");
                                                        listBuilder.AddAttribute(222, "class", "consent__item-svar");
                                                        listBuilder.AddContent(223, CurrentLanguageHashtable["UNANSWERED"]);
                                                        listBuilder.CloseElement();
                                                        break;
                                                    case 3:
                                                        listBuilder.OpenElement(224, "span");
                                                        listBuilder.AddAttribute(225, "class", "consent__item-svar");
                                                        listBuilder.AddContent(226, CurrentLanguageHashtable["YES"]);
                                                        listBuilder.CloseElement();
                                                        break;
                                                    case 4:
                                                        listBuilder.OpenElement(227, "span");
                                                        listBuilder.AddAttribute(228, "class", "consent__item-svar");
                                                        listBuilder.AddContent(229, CurrentLanguageHashtable["NO"]);
                                                        listBuilder.CloseElement();
                                                        break;
                                                }
                                                listBuilder.CloseElement();

                                                // A separate reject button appears only for
                                                // unanswered replies, sending 4 directly.
                                                if (reply.reply == 2)
                                                {
                                                    listBuilder.OpenComponent<MatButton>(230);
                                                    listBuilder.AddAttribute(231, "Class", "denyConsent-btn");
                                                    listBuilder.AddAttribute(232, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => answerConsent(consent, reply, 4, true)));
                                                    listBuilder.AddAttribute(233, "Raised", false);
                                                    listBuilder.AddAttribute(234, "Label", CurrentLanguageHashtable["REJECT"].ToString());
                                                    listBuilder.CloseComponent();
                                                }

                                                // replyErrorText is set by answerConsent after a
                                                // failed save, and cleared to empty after a
                                                // successful one, so a stale error disappears on the
                                                // next save.
                                                if (!string.IsNullOrEmpty(reply.replyErrorText))
                                                {
                                                    listBuilder.OpenElement(235, "div");
                                                    listBuilder.OpenElement(236, "div");
                                                    listBuilder.AddAttribute(237, "class", "consent__item-error");
                                                    listBuilder.AddContent(238, reply.replyErrorText);
                                                    listBuilder.CloseElement();
                                                    listBuilder.CloseElement();
                                                }
                                                listBuilder.CloseElement();

                                                listBuilder.OpenElement(239, "div");
                                                listBuilder.AddAttribute(240, "class", "consent__item-action");
                                                listBuilder.OpenComponent<MatSlideToggle<bool>>(241);
                                                // The switch is on only for 3; codes 2, 4 and any
                                                // other show as off.
                                                listBuilder.AddAttribute(242, "Value", reply.reply == 3);
                                                // Sends 99, which answerConsent resolves into a
                                                // flip: 3 becomes 4, and anything else becomes 3.
                                                listBuilder.AddAttribute(243, "ValueChanged", EventCallback.Factory.Create<bool>(this, () => answerConsent(consent, reply, 99, true)));
                                                listBuilder.CloseComponent();
                                                listBuilder.CloseElement();
                                                listBuilder.CloseElement();
                                                listBuilder.CloseElement();

                                                // Equals compares with the LastOrDefault item, so
                                                // the last reply in the list gets no divider.
                                                if (!reply.Equals(lastReply))
                                                {
                                                    listBuilder.OpenComponent<MatListDivider>(244);
                                                    listBuilder.CloseComponent();
                                                }
                                            }
                                        }));
                                        detailsBuilder.CloseComponent();
                                        detailsBuilder.CloseElement();
                                    }));
                                    panelBuilder.CloseComponent();
                                }));
                                accordionBuilder.CloseComponent();
                            }
                        }
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            else if (!disableConsent)
            {
                // Placeholder shown while isLoading is true: five collapsed panels whose headers
                // carry loading classes and no text.
                builder.OpenComponent<MatAccordion>(245);
                builder.AddAttribute(246, "Class", "wow animate__fadeInUp contact__accordion");
                builder.AddAttribute(247, "ChildContent", (RenderFragment)(accordionBuilder =>
                {
                    // The number of placeholder panels is fixed and does not depend on how many
                    // consents will load.
                    for (int i = 0; i < 5; i++)
                    {
                        accordionBuilder.OpenComponent<MatExpansionPanel>(248);
                        accordionBuilder.AddAttribute(249, "Expanded", false);
                        accordionBuilder.AddAttribute(250, "ChildContent", (RenderFragment)(panelBuilder =>
                        {
                            panelBuilder.OpenComponent<MatExpansionPanelSummary>(251);
                            panelBuilder.AddAttribute(252, "ChildContent", (RenderFragment)(summaryBuilder =>
                            {
                                summaryBuilder.OpenComponent<MatExpansionPanelHeader>(253);
                                summaryBuilder.AddAttribute(254, "ChildContent", (RenderFragment)(headerTextBuilder =>
                                {
                                    headerTextBuilder.AddMarkupContent(255, "<h2 class=\"contact__panelheader-title loading loading-h3\"></h2>");
                                }));
                                summaryBuilder.CloseComponent();
                            }));
                            panelBuilder.CloseComponent();
                        }));
                        accordionBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            // Closes the span-8 cell, then the grid inner, grid, section, div and main elements,
            // in that order.
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Must set isLoading to false on the logged-in path, or the page stays on the placeholder
        /// panels.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            Hashtable settings = await settingsClient.GetSettings();
            // Compared as a string, so only the exact value "true" disables consents; "True" or
            // any other value counts as enabled.
            if (settings["disableConsent"].ToString() == "true")
            {
                disableConsent = true;
            }
            else
            {
                disableConsent = false;
                showconsentButton = true;
            }

            egusercontainer = await tenantClient.GetCurrentEGUserAsync(true);



            // A user is treated as logged in only when the container exists and has PasswordEnc;
            // otherwise the page redirects to /Login and isLoading stays true.
            if (egusercontainer != null && egusercontainer.PasswordEnc != null)
            {
                // selectedGUID is still empty here, since no panel has been chosen yet.
                consents = await tenantClient.GetCurrentEGUserConsent(selectedGUID);
                consentInfo = await tenantClient.GetCurrentEGUserConsentInfo();
                

                // Must run after consentInfo is loaded, because checkMemberInfo falls back to
                // consentInfo.hasCpr when the member has no Member record.
                await checkMemberInfo().ConfigureAwait(false);





                // While any reply is unanswered, the page header is disabled through JavaScript;
                // activateHeader in reloadAll or the accept-all path turns it back on.
                if (consentClient.ConsentsHasUnansweredReplies(consents))
                {
                    // User has not compleded the consent form, header must be diabled.
                    await JSRuntime.InvokeVoidAsync("disableHeader");
                }
                isLoading = false;

            }
            else
            {
                navigationManager.NavigateTo("/Login");
            }

            // Re-renders with the loaded data; the personal-info panel and consent panels depend
            // on everything set above.
            StateHasChanged();
        }



        /// <summary>
        /// Toggles selection: clicking the open panel clears selectedGUID, and clicking another
        /// sets it. For example, with "A" selected, clicking A leaves "" and clicking B leaves "B".
        /// </summary>
        private void setSelectedPanel(NemLeje.Consent aConsent)
        {
            if (selectedGUID == aConsent.guid)
            {
                selectedGUID = string.Empty;
            }
            else
            {
                selectedGUID = aConsent.guid;
            }

        }
        /// <summary>
        /// Sets every reply of one consent to the same answer. It passes doUpdateNow false so
        /// answerConsent does not refetch after each reply, then does a single refetch at the end.
        /// </summary>
        private async void answerConsentAllReplies(NemLeje.Consent aConsent, int answer, bool AllYes)
        {
            // Clears the selection first, so the refetch below and the next render leave every
            // consent panel closed.
            selectedGUID = "";
            // The switch passes its current state: when every reply is already yes or not
            // applicable, the answer becomes 4 (no); otherwise it stays at the 3 the caller
            // passed.
            if (AllYes)
            {
                answer = 4;
            }



            foreach (NemLeje.ConsentReply reply in aConsent.replies)
            {
                // Skips replies with code 1 and replies that already hold the target answer, so
                // only real changes are sent, one request per reply, in order.
                if (reply.reply != 1 && reply.reply != answer)
                {
                    await answerConsent(aConsent, reply, answer, false);
                }
            }


            consents = await tenantClient.GetCurrentEGUserConsent(selectedGUID);
            StateHasChanged();
        }

        /// <summary>
        /// Accept-all: answers yes (3) to every reply in every loaded consent, skipping code 1 and
        /// replies that are already yes.
        /// </summary>
        private async void iDoNotCareAboutGDPRSoPleaseJustLetMeAcceptAll()
        {

            foreach (NemLeje.Consent consent in consents)
            {
                foreach (NemLeje.ConsentReply reply in consent.replies)
                {
                    if (reply.reply != 1 && reply.reply != 3)
                    {
                        // doUpdateNow is false, so each failure still shows a toast but its error
                        // text is not attached to the reply.
                        await answerConsent(consent, reply, 3, false);
                    }
                }

            }


            consents = await tenantClient.GetCurrentEGUserConsent(selectedGUID);
            StateHasChanged();


            // When nothing is left unanswered, the header is reactivated and the app is
            // force-reloaded at the root. Otherwise the user stays here with the remaining replies
            // visible.
            if (!consentClient.ConsentsHasUnansweredReplies(consents))
            {
                await JSRuntime.InvokeVoidAsync("activateHeader");
                navigationManager.NavigateTo("/", true);
            }

        }






        /// <summary>
        /// Sends one reply's answer and refreshes state. On success it refetches consents and
        /// consent info and may reload everything. On failure it maps the server message to a
        /// localized toast. It always returns true, whatever the outcome.
        /// </summary>
        private async Task<bool> answerConsent(NemLeje.Consent aConsent, NemLeje.ConsentReply consentreply, int answer, bool doUpdateNow = true)
        {

            string errorText = "";

            // 99 means flip the current answer. For example, a reply at 3 becomes 4, and a reply
            // at 2 or 4 becomes 3.
            if (answer == 99)
            {
                answer = 3;
                if (consentreply.reply == 3)
                {
                    answer = 4;
                }
            }






            // Identified by consent guid plus replycode; answer is the code to store, 3 for yes or
            // 4 for no.
            NemLeje.ConsentSaveReply saveResult = await consentClient.AnswerConsent(aConsent.guid, consentreply.replycode, answer);

            if (saveResult.success)
            {
                // Refetches with an empty guid, not selectedGUID, and reloads consentInfo so the
                // header button and intro text follow the new state.
                consents = await consentClient.GetCurrentEGUserConsent("");
                consentInfo = await consentClient.GetCurrentEGUserConsentInfo();
                StateHasChanged();
                // When this answer completes the form, reloadAll runs. It is async void, so it is
                // not awaited and runs alongside the rest of this method.
                if (!consentClient.ConsentsHasUnansweredReplies(consents))
                {
                    reloadAll();
                }
                // The success suffix is a fixed string and does not come from
                // CurrentLanguageHashtable.
                ShowToast(aConsent.title + " (" + consentreply.replyText + "):  Ændret", String.Empty, MatToastType.Success);

            }
            else
            {


                // Failures are recognised by substrings of the server's msg. The checks are not
                // exclusive, so when several match, the last one wins; a msg holding both the CPR
                // and the email fragment ends up with CONSENTMISSINGEMAIL.
                bool foundError = false;

                if (saveResult.msg.Contains("men det kan ikke lade sig gøre, før interessenten først har svaret ja til den aktuelle version af samtykke nummer 4"))
                {
                    errorText = CurrentLanguageHashtable["ANSWERCONSENT4"].ToString();
                    foundError = true;
                }
                if (saveResult.msg.Contains("har ikke fuldt CPR-nummer udfyldt og kan derfor ikke svare ja til dette samtykke"))
                {
                    errorText = CurrentLanguageHashtable["CANNOTANSWERCONSENTNOCPR"].ToString();
                    foundError = true;
                }
                if (saveResult.msg.Contains("har ikke mobilnummer udfyldt og kan derfor ikke svare ja til SMS"))
                {
                    errorText = CurrentLanguageHashtable["CONSENTMISSINGPHONENUMBER"].ToString();
                    foundError = true;
                }
                if (saveResult.msg.Contains("har ikke email udfyldt og kan derfor ikke svare ja til "))
                {
                    errorText = CurrentLanguageHashtable["CONSENTMISSINGEMAIL"].ToString();
                    foundError = true;
                }
                // When no known fragment matches, a fixed generic text is used rather than a
                // localized key.
                if (!foundError)
                {
                    errorText = "Ukendt fejl ";
                }



                // Error toasts stay up for 15000 ms, three times the 5000 ms default, so the
                // longer message can be read.
                ShowToast(aConsent.title + " (" + consentreply.replyText + "):  " + errorText, String.Empty, MatToastType.Danger, 15000);
            }


            // Attaches errorText to the reply, empty after a success. The refetch replaces the
            // reply objects, so the text is set both on the passed reply and on the matching reply
            // in the new list, found by guid and replycode.
            if (doUpdateNow)
            {
                string thisReplyCode = consentreply.replycode;
                string thisGuid = aConsent.guid;
                consentreply.replyErrorText = errorText;
                consents = await consentClient.GetCurrentEGUserConsent(selectedGUID);
                consents.Where(c => c.guid == thisGuid).FirstOrDefault().replies.Where(r => r.replycode == thisReplyCode).FirstOrDefault().replyErrorText = errorText;

                StateHasChanged();
            }

            // The result is always true; callers learn about failures only through the toast and
            // replyErrorText.
            return true;
        }


        /// <summary>
        /// Toggle the CPR and confirm inputs between password and text.
        /// </summary>
        public bool seeCpr { get; set; }
        public bool seeCprB { get; set; }


        /// <summary>
        /// Flips CPR visibility and re-renders so the input type and eye icon update.
        /// </summary>
        public void showCpr()
        {
            seeCpr = !seeCpr;
            StateHasChanged();
        }
        /// <summary>
        /// Same as showCpr, for the confirm field.
        /// </summary>
        public void showCprB()
        {
            seeCprB = !seeCprB;
            StateHasChanged();
        }

        /// <summary>
        /// Saves the CPR only when both fields hold exactly the same string. Two empty fields count
        /// as equal, so an empty value would be sent.
        /// </summary>
        public async void SaveCpr()
        {

            if (cpr1 == cpr2)
            {

                // Set before the await so the placeholder shows during the save; reloadAll or the
                // failure branch sets it back to false.
                isLoading = true;

                bool result = await tenantClient.saveCPR(cpr1).ConfigureAwait(false);

                if (result)
                {
                    // Marked present right away so the CPR fields disappear before reloadAll
                    // recomputes the flag from the member data.
                    userHasCPR = true;
                    await tenantClient.GetCurrentEGUserAsync(true);

                    ShowToast(CurrentLanguageHashtable["SAVEDCHANGES"].ToString(), String.Empty, MatToastType.Success, 4000);
                    reloadAll();
                }
                else
                {
                    ShowToast(CurrentLanguageHashtable["CPRNOTSAVED"].ToString(), String.Empty, MatToastType.Danger, 7000);
                    // On failure, isLoading is reset here and the page re-renders with the fields
                    // still filled in for another try.
                    isLoading = false;
                    StateHasChanged();
                }

            }
            else
            {
                // A mismatch only shows a toast; nothing is sent and isLoading is unchanged.
                ShowToast(CurrentLanguageHashtable["CPRNOMATCH"].ToString(), String.Empty, MatToastType.Danger, 7000);
            }

        }




        /// <summary>
        /// Sets the three flags from the member container. CPR counts only when CprNo is non-empty
        /// and exactly 10 characters: "0101011234" passes, while "010101-1234", at 11 characters,
        /// fails.
        /// </summary>
        private async Task checkMemberInfo()
        {
            member = await tenantClient.GetEGUserMemberContainer().ConfigureAwait(false);

            if (member.Member != null)
            {
                userHasCPR = !String.IsNullOrEmpty(member.Member.CprNo) && member.Member.CprNo.Length == 10;
            }
            else
            {
                // With no Member record, the CPR flag comes from consentInfo, so consentInfo must
                // be loaded before this runs.
                userHasCPR = consentInfo.hasCpr;
            }

            // Email and mobile count as present when they are non-empty; their format is not
            // checked here.
            userHasEmail = !string.IsNullOrEmpty(member.Email);
            userHasMobile = !string.IsNullOrEmpty(member.MobilePhone);

            StateHasChanged();


        }

        /// <summary>
        /// Posts the whole egusercontainer, so both mobile and email are sent whichever save button
        /// was pressed. The success toast and full reload follow once the call returns.
        /// </summary>
        public async void SaveMemberInfo()
        {

            isLoading = true;


            NemLeje.MemberContainer test = await tenantClient.saveContactInfo(egusercontainer);


            ShowToast(CurrentLanguageHashtable["SAVEDCHANGES"].ToString(), String.Empty, MatToastType.Success, 4000);

            reloadAll();

        }


        /// <summary>
        /// Reloads the user, consents and member flags, then clears isLoading and re-renders. It is
        /// async void, so callers continue without waiting for it.
        /// </summary>
        private async void reloadAll()
        {
            isLoading = true;
            await tenantClient.GetCurrentEGUserAsync(true).ConfigureAwait(false);
            // Refetches with an empty guid, so the new list is not tied to the open panel.
            consents = await consentClient.GetCurrentEGUserConsent("");


            await checkMemberInfo().ConfigureAwait(false);


            isLoading = false;

            // Reactivates the header once no reply is unanswered, mirroring the disableHeader call
            // in OnInitializedAsync.
            if (!consentClient.ConsentsHasUnansweredReplies(consents))
            {
                await JSRuntime.InvokeVoidAsync("activateHeader");
            }

            StateHasChanged();
        }
        /// <summary>
        /// Sets position, duration and class on the shared toaster configuration before each Add,
        /// so each toast gets the settings passed here. For example, _className "x" gives the class
        /// "custom-mattoaster x", and an empty one gives "custom-mattoaster".
        /// </summary>
        public void ShowToast(string message, string _className, MatToastType type, int dur = 5000)
        {
            Toaster.Configuration.Position = MatBlazor.MatToastPosition.TopCenter;
            Toaster.Configuration.VisibleStateDuration = dur;
            Toaster.Configuration.Class = !String.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster";
            Toaster.Add(message, type);
        }


        /// <summary>
        /// The consentforms JavaScript runs only after the first render, once the page's elements
        /// exist in the DOM.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("consentforms", "OnAfterRenderAsync");

            }
        }
    }

}
