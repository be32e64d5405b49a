#pragma warning disable 1591

namespace Beboerweb.Client.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using Beboerweb.Client;
    using Beboerweb.Client.Shared;
    using Beboerweb.Client.Custom_Components.Language;
    using Beboerweb.Client.Services;
    using Beboerweb.Shared.Models.NemLeje;
    using BlazorInputFile;
    using MatBlazor;
    using System.Text.Json;
    using Blazored.SessionStorage;
    using System.IO;
    using System.Net.Http.Json;
    using Microsoft.Extensions.Configuration;
    using Beboerweb.Shared;
    using Microsoft.AspNetCore.Components.Rendering;
    /// <summary>
    /// Both routes open this same page.
    /// </summary>
    [Microsoft.AspNetCore.Components.RouteAttribute("/profile")]
    [Microsoft.AspNetCore.Components.RouteAttribute("/min-profil")]
    public class Profile : Beboerweb.Client.Custom_Components.Language.LanguageSettingsComponent
    {
        #pragma warning disable 1998
        /// <summary>
        /// Builds the whole page on every render. The first argument of each builder call is a
        /// fixed sequence number. The renderer uses it to pair frames between the old tree and the
        /// new one. Each number must stay tied to one source position and rise in source order
        /// within a fragment. Inside loops the same numbers are reused for every item. If numbers
        /// are shuffled or shared between positions, diffing treats unchanged content as removed
        /// and recreated, and inputs lose their focus and state.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "main");
            __builder.AddAttribute(1, "class", "pattern-background minbolig");
            __builder.AddMarkupContent(2, "\r\n\r\n    ");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "base-layout");
            __builder.AddMarkupContent(5, "\r\n\r\n        ");
            __builder.OpenElement(6, "section");
            __builder.AddAttribute(7, "role", "contentinfo");
            __builder.AddAttribute(8, "aria-label", "options for tenancies");
            __builder.AddAttribute(9, "class", "profile-page");
            __builder.AddMarkupContent(10, "\r\n\r\n            ");
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "mat-layout-grid");
            __builder.AddMarkupContent(13, "\r\n                ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "mat-layout-grid-inner");
            __builder.AddMarkupContent(16, "\r\n\r\n                    ");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4  mat-layout-grid-cell-span-4__custom");
            __builder.AddMarkupContent(19, "\r\n\r\n                        ");
            __builder.OpenComponent<Beboerweb.Client.Shared.HeaderBlock>(20);
            __builder.AddAttribute(21, "IconName", "fa-user");
            __builder.AddAttribute(22, "IconSize", "fa-4x");
            // Each lookup followed by ToString throws if the key has no entry and the indexer
            // returns null. Lookups passed to AddContent without ToString simply render nothing
            // for a missing key.
            __builder.AddAttribute(23, "Title", CurrentLanguageHashtable["EDITMYPROFILE"].ToString());
            __builder.AddAttribute(24, "Class", "profile");
            __builder.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(26, "\r\n");
                // disableConsent starts as true and is cleared only after the settings load. The
                // consent button therefore never shows in a render that happens before then.
                if (!(disableConsent))
                {
                    __builder2.AddContent(27, "                                ");
                    __builder2.OpenComponent<MatBlazor.MatButton>(28);
                    __builder2.AddAttribute(29, "Link", "/consent");
                    __builder2.AddAttribute(30, "Outlined", true);
                    __builder2.AddAttribute(31, "Class", "profile-page__btn");
                    __builder2.AddAttribute(32, "Label", CurrentLanguageHashtable["UPDATECONSENT"].ToString());
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(33, "\r\n");
                }
                __builder2.AddMarkupContent(34, "\r\n                            ");
                __builder2.OpenComponent<MatBlazor.MatButton>(35);
                __builder2.AddAttribute(36, "Link", "/RenewPassword");
                __builder2.AddAttribute(37, "Outlined", true);
                __builder2.AddAttribute(38, "Class", "profile-page__btn");
                __builder2.AddAttribute(39, "Label", CurrentLanguageHashtable["CHANGEPASSWORD"].ToString());
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(40, "\r\n                        ");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(41, "\r\n\r\n                    ");
            __builder.CloseElement();
            __builder.AddMarkupContent(42, "\r\n\r\n                    ");
            __builder.OpenElement(43, "div");
            __builder.AddAttribute(44, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8 profile-page__span-8");
            __builder.AddMarkupContent(45, "\r\n                        ");
            __builder.OpenElement(46, "section");
            __builder.AddAttribute(47, "class", "component accordion-component in-profile");
            __builder.AddMarkupContent(48, "\r\n");
            // While loadingUser is true, three collapsed placeholder panels stand in for the real
            // ones. That branch reads no user or member data, so it can render while
            // egusercontainer is still the empty starting object or null.
            if (!loadingUser)
            {
                __builder.AddContent(49, "                                ");
                __builder.OpenComponent<MatBlazor.MatAccordion>(50);
                __builder.AddAttribute(51, "Multi", true);
                __builder.AddAttribute(52, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddMarkupContent(53, "\r\n\r\n                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(54);
                    // Only the contact panel starts expanded. Because Multi is set on the
                    // accordion, opening another panel does not close this one.
                    __builder2.AddAttribute(55, "Expanded", true);
                    __builder2.AddAttribute(56, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(57, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(58);
                        __builder3.AddAttribute(59, "Class", "profile-page__panelSummary");
                        __builder3.AddAttribute(60, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(61, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(62);
                            __builder4.AddAttribute(63, "Class", "profile-page__header");
                            __builder4.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(65, "\r\n\r\n                                                ");
                                __builder5.OpenElement(66, "span");
                                __builder5.AddAttribute(67, "class", "profile-page__panelHeader");
                                __builder5.AddMarkupContent(68, "\r\n                                                    ");
                                __builder5.OpenElement(69, "span");
                                __builder5.AddAttribute(70, "class", "profile-page__panelHeader-text");
                                __builder5.AddMarkupContent(71, "\r\n                                                        ");
                                __builder5.AddContent(72, CurrentLanguageHashtable["CONTACT_INFORMATION"].ToString());
                                __builder5.AddMarkupContent(73, "\r\n                                                    ");
                                __builder5.CloseElement();
                                __builder5.AddMarkupContent(74, "\r\n                                                ");
                                __builder5.CloseElement();
                                __builder5.AddMarkupContent(75, "\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(76, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(77, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(78);
                        __builder3.AddAttribute(79, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(80, "\r\n");
                            // These class strings are local to this fragment. The address panel
                            // declares its own strings with the same names, each in its own block.
                            string inputClasses = "profile-field__input-js";
                            string tClasses = "profile-page__textField custom-textfield-transparent";
                            __builder4.AddContent(81, "                                            ");
                            __builder4.OpenElement(82, "div");
                            __builder4.AddAttribute(83, "class", "profile-page__form profile-form__kontaktoplysninger-js");
                            __builder4.AddMarkupContent(84, "\r\n\r\n                                                ");
                            __builder4.OpenElement(85, "fieldset");
                            __builder4.AddAttribute(86, "class", "profile-page__fieldset fieldset-pp-navn");
                            __builder4.AddMarkupContent(87, "\r\n                                                    ");
                            __builder4.OpenElement(88, "div");
                            __builder4.AddAttribute(89, "class", "profile-page__fieldset-inner");
                            __builder4.AddMarkupContent(90, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-user\"></span>\r\n                                                        ");
                            __builder4.OpenComponent<MatBlazor.MatTextField<string>>(91);
                            __builder4.AddAttribute(92, "Class", tClasses);
                            // If the profileforms script or the styles select these ids, or the
                            // -js and error-pp-* classes, renaming them here breaks that link.
                            __builder4.AddAttribute(93, "Id", "pp-navn");
                            __builder4.AddAttribute(94, "InputExtendedAttributes", inputClasses ?? "");
                            __builder4.AddAttribute(95, "Label", CurrentLanguageHashtable["NAME"].ToString());
                            __builder4.AddAttribute(96, "HelperTextPersistent", true);
                            __builder4.AddAttribute(97, "FullWidth", true);
                            __builder4.AddAttribute(98, "Outlined", false);
                            __builder4.AddAttribute(99, "Value", egusercontainer.Name);
                            // Two-way binding: each change writes straight into egusercontainer,
                            // and the edits stay on that object until a save reloads it. The
                            // lambdas read the property each time they run, so they follow the new
                            // object after a reload. ValueExpression lets the field identify the
                            // bound property, for example for validation messages.
                            __builder4.AddAttribute(100, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.Name = __value, egusercontainer.Name)));
                            __builder4.AddAttribute(101, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.Name));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(102, "\r\n\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(103, "\r\n                                                    ");
                            __builder4.OpenElement(104, "span");
                            // The required-field message is always rendered. Nothing in this
                            // method shows or hides it, so its visibility depends only on styling
                            // or script.
                            __builder4.AddAttribute(105, "class", "profile-page__error error-pp-navn");
                            __builder4.AddMarkupContent(106, "\r\n                                                        ");
                            __builder4.AddContent(107, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                            __builder4.AddMarkupContent(108, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(109, "\r\n                                                ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(110, "\r\n\r\n                                                ");
                            __builder4.OpenElement(111, "fieldset");
                            __builder4.AddAttribute(112, "class", "profile-page__fieldset fieldset-pp-email");
                            __builder4.AddMarkupContent(113, "\r\n                                                    ");
                            __builder4.OpenElement(114, "div");
                            __builder4.AddAttribute(115, "class", "profile-page__fieldset-inner");
                            __builder4.AddMarkupContent(116, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-envelope\"></span>\r\n                                                        ");
                            __builder4.OpenComponent<MatBlazor.MatTextField<string>>(117);
                            __builder4.AddAttribute(118, "Class", tClasses);
                            __builder4.AddAttribute(119, "Id", "pp-email");
                            __builder4.AddAttribute(120, "InputExtendedAttributes", inputClasses ?? "");
                            __builder4.AddAttribute(121, "Label", CurrentLanguageHashtable["EMAIL"].ToString());
                            __builder4.AddAttribute(122, "Type", "email");
                            __builder4.AddAttribute(123, "HelperTextPersistent", true);
                            __builder4.AddAttribute(124, "Outlined", false);
                            // Email is read-only but still bound, so its loaded value is sent
                            // unchanged with the contact save.
                            __builder4.AddAttribute(125, "ReadOnly", true);
                            __builder4.AddAttribute(126, "Value", egusercontainer.Email);
                            __builder4.AddAttribute(127, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.Email = __value, egusercontainer.Email)));
                            __builder4.AddAttribute(128, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.Email));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(129, "\r\n\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(130, "\r\n                                                    ");
                            __builder4.OpenElement(131, "span");
                            __builder4.AddAttribute(132, "class", "profile-page__error error-pp-email");
                            __builder4.AddMarkupContent(133, "\r\n                                                        ");
                            __builder4.AddContent(134, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                            __builder4.AddMarkupContent(135, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(136, "\r\n                                                ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(137, "\r\n\r\n                                                ");
                            __builder4.OpenElement(138, "fieldset");
                            __builder4.AddAttribute(139, "class", "profile-page__fieldset fieldset-pp-telefon");
                            __builder4.AddMarkupContent(140, "\r\n                                                    ");
                            __builder4.OpenElement(141, "div");
                            __builder4.AddAttribute(142, "class", "profile-page__fieldset-inner");
                            __builder4.AddMarkupContent(143, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-phone-alt\"></span>\r\n                                                        ");
                            __builder4.OpenComponent<MatBlazor.MatTextField<string>>(144);
                            __builder4.AddAttribute(145, "Class", tClasses);
                            __builder4.AddAttribute(146, "Id", "pp-telefon");
                            __builder4.AddAttribute(147, "InputExtendedAttributes", inputClasses ?? "");
                            __builder4.AddAttribute(148, "Label", CurrentLanguageHashtable["TELEPHONE"].ToString());
                            __builder4.AddAttribute(149, "Type", "number");
                            __builder4.AddAttribute(150, "FullWidth", true);
                            __builder4.AddAttribute(151, "Outlined", false);
                            __builder4.AddAttribute(152, "Value", egusercontainer.Phone);
                            __builder4.AddAttribute(153, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.Phone = __value, egusercontainer.Phone)));
                            __builder4.AddAttribute(154, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.Phone));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(155, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(156, "\r\n                                                    ");
                            __builder4.OpenElement(157, "span");
                            __builder4.AddAttribute(158, "class", "profile-page__error error-pp-telefon");
                            __builder4.AddMarkupContent(159, "\r\n                                                        ");
                            __builder4.AddContent(160, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                            __builder4.AddMarkupContent(161, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(162, "\r\n                                                ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(163, "\r\n\r\n                                                ");
                            __builder4.OpenElement(164, "fieldset");
                            __builder4.AddAttribute(165, "class", "profile-page__fieldset fieldset-pp-mobil");
                            __builder4.AddMarkupContent(166, "\r\n                                                    ");
                            __builder4.OpenElement(167, "div");
                            __builder4.AddAttribute(168, "class", "profile-page__fieldset-inner");
                            __builder4.AddMarkupContent(169, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-mobile\"></span>\r\n                                                        ");
                            __builder4.OpenComponent<MatBlazor.MatTextField<string>>(170);
                            __builder4.AddAttribute(171, "Class", tClasses);
                            __builder4.AddAttribute(172, "Id", "pp-mobil");
                            __builder4.AddAttribute(173, "InputExtendedAttributes", inputClasses ?? "");
                            __builder4.AddAttribute(174, "Label", CurrentLanguageHashtable["MOBIL"].ToString());
                            __builder4.AddAttribute(175, "Type", "number");
                            __builder4.AddAttribute(176, "HelperTextPersistent", true);
                            __builder4.AddAttribute(177, "Outlined", false);
                            // Mobile is read-only like email and is sent unchanged with the
                            // contact save.
                            __builder4.AddAttribute(178, "ReadOnly", true);
                            __builder4.AddAttribute(179, "Value", egusercontainer.MobilePhone);
                            __builder4.AddAttribute(180, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.MobilePhone = __value, egusercontainer.MobilePhone)));
                            __builder4.AddAttribute(181, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.MobilePhone));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(182, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(183, "\r\n                                                    ");
                            __builder4.OpenElement(184, "span");
                            __builder4.AddAttribute(185, "class", "profile-page__error error-pp-mobil");
                            __builder4.AddMarkupContent(186, "\r\n                                                        ");
                            __builder4.AddContent(187, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                            __builder4.AddMarkupContent(188, "\r\n                                                    ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(189, "\r\n                                                ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(190, "\r\n\r\n                                                ");
                            __builder4.OpenComponent<MatBlazor.MatThemeProvider>(191);
                            __builder4.AddAttribute(192, "Theme", (profileTheme));
                            __builder4.AddAttribute(193, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(194, "\r\n                                                    ");
                                __builder5.OpenComponent<MatBlazor.MatButton>(195);
                                __builder5.AddAttribute(196, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, saveContactInfo));
                                __builder5.AddAttribute(197, "Raised", true);
                                __builder5.AddAttribute(198, "Class", "profile-page__saveBtn");
                                __builder5.AddAttribute(199, "Id", "profileBtnkontaktoplysninger");
                                __builder5.AddAttribute(200, "Label", CurrentLanguageHashtable["SAVE_CONTACTINFORMATION"].ToString());
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(201, "\r\n                                                ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(202, "\r\n\r\n                                            ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(203, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(204, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(205, "\r\n                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(206);
                    __builder2.AddAttribute(207, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(208, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(209);
                        __builder3.AddAttribute(210, "Class", "profile-page__panelSummary");
                        __builder3.AddAttribute(211, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(212, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(213);
                            __builder4.AddAttribute(214, "Class", "profile-page__header");
                            __builder4.AddAttribute(215, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(216, "\r\n\r\n                                                ");
                                __builder5.OpenElement(217, "span");
                                __builder5.AddAttribute(218, "class", "profile-page__panelHeader");
                                __builder5.AddMarkupContent(219, "\r\n                                                    ");
                                __builder5.OpenElement(220, "span");
                                __builder5.AddAttribute(221, "class", "profile-page__panelHeader-text");
                                __builder5.AddMarkupContent(222, "\r\n                                                        ");
                                __builder5.AddContent(223, CurrentLanguageHashtable["MY_ROLES"].ToString());
                                __builder5.AddMarkupContent(224, "\r\n                                                    ");
                                __builder5.CloseElement();
                                __builder5.AddMarkupContent(225, "\r\n                                                ");
                                __builder5.CloseElement();
                                __builder5.AddMarkupContent(226, "\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(227, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(228, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(229);
                        __builder3.AddAttribute(230, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(231, "\r\n                                            ");
                            __builder4.OpenElement(232, "div");
                            __builder4.AddAttribute(233, "class", "mat-layout-grid profile-page__memb-grid");
                            __builder4.AddMarkupContent(234, "\r\n                                                ");
                            __builder4.OpenElement(235, "div");
                            __builder4.AddAttribute(236, "class", "mat-layout-grid-inner");
                            __builder4.AddMarkupContent(237, "\r\n");
                            // Board memberships come first and are guarded against a null member
                            // or a null list. An empty list adds nothing.
                            if (member != null && member.BoardMemberships != null) {
                                foreach (var m in member.BoardMemberships) {
                                    // RoleType "Formand" with DepartmentName "Afd. 7" gives
                                    // "Formand i Afd. 7". A null or empty department leaves just
                                    // the role. The joining word is fixed Danish and is not
                                    // translated.
                                    string memo = string.IsNullOrEmpty(m.DepartmentName) ? m.RoleType : m.RoleType + " i " + m.DepartmentName;
                                    __builder4.AddContent(238, "                                                            ");
                                    __builder4.OpenElement(239, "div");
                                    __builder4.AddAttribute(240, "class", "mat-layout-grid-cell");
                                    __builder4.AddMarkupContent(241, "\r\n                                                                ");
                                    __builder4.OpenElement(242, "div");
                                    __builder4.AddAttribute(243, "class", "profile-page__info-item");
                                    __builder4.AddMarkupContent(244, "\r\n                                                                    ");
                                    __builder4.OpenElement(245, "span");
                                    __builder4.AddAttribute(246, "class", "profile-page__label");
                                    __builder4.AddContent(247, m.GroupName);
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(248, "\r\n                                                                    ");
                                    __builder4.OpenElement(249, "p");
                                    __builder4.AddAttribute(250, "class", "profile-page__value");
                                    __builder4.AddContent(251, " ");
                                    __builder4.AddContent(252, memo);
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(253, "\r\n                                                                ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(254, "\r\n                                                            ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(255, "\r\n");
                                }
                            }
                            __builder4.AddMarkupContent(256, "\r\n");
                            // Tenancy rows appear only for tenants with a non-null list. Within
                            // it, only entries whose Tenant is current and which have a Tenancy
                            // produce a row. tte.Tenant itself is read without a null check, so
                            // every entry must have one.
                            if (egusercontainer.IsTenant && userTenancies != null) {
                                foreach (var tte in userTenancies) {
                                    if (tte.Tenant.IsCurrentTenant && tte.Tenancy != null) {
                                        __builder4.AddContent(257, "                                                                ");
                                        __builder4.OpenElement(258, "div");
                                        __builder4.AddAttribute(259, "class", "mat-layout-grid-cell");
                                        __builder4.AddMarkupContent(260, "\r\n                                                                    ");
                                        __builder4.OpenElement(261, "div");
                                        __builder4.AddAttribute(262, "class", "profile-page__info-item");
                                        __builder4.AddMarkupContent(263, "\r\n\r\n");
                                        // This condition and the next one split on IsBiTenancy, so
                                        // exactly one label is written per current tenancy. TENANT
                                        // is used when IsBiTenancy is false, and BI_LEASES when it
                                        // is true.
                                        if (tte.Tenant.IsCurrentTenant && !tte.Tenant.IsBiTenancy) {
                                            __builder4.AddContent(264, "                                                                            ");
                                            __builder4.OpenElement(265, "span");
                                            __builder4.AddAttribute(266, "class", "profile-page__label");
                                            __builder4.AddContent(267, CurrentLanguageHashtable["TENANT"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(268, "\r\n                                                                            ");
                                            __builder4.OpenElement(269, "p");
                                            __builder4.AddAttribute(270, "class", "profile-page__value");
                                            __builder4.AddContent(271, tte.Tenancy.Address);
                                            __builder4.AddContent(272, "  ");
                                            __builder4.AddContent(273, tte.Tenancy.Location);
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(274, "\r\n");
                                        }
                                        if (tte.Tenant.IsCurrentTenant && tte.Tenant.IsBiTenancy) {
                                            __builder4.AddContent(275, "                                                                            ");
                                            __builder4.OpenElement(276, "span");
                                            __builder4.AddAttribute(277, "class", "profile-page__label");
                                            __builder4.AddContent(278, CurrentLanguageHashtable["BI_LEASES"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(279, "\r\n                                                                            ");
                                            __builder4.OpenElement(280, "p");
                                            __builder4.AddAttribute(281, "class", "profile-page__value");
                                            __builder4.AddContent(282, tte.Tenancy.Address);
                                            __builder4.AddContent(283, "  ");
                                            __builder4.AddContent(284, tte.Tenancy.Location);
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(285, "\r\n");
                                        }
                                        __builder4.AddMarkupContent(286, "\r\n                                                                    ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(287, "\r\n                                                                ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(288, "\r\n");
                                        // The tenant-number cell is added only when IsBiTenancy is
                                        // false, as a sibling after the address cell has closed.
                                        // The four parts are joined with dashes: CompanyNo 12,
                                        // DepartmentNo 3, TenancyNo 45 and TenantNo 1 give
                                        // "12-3-45-1".
                                        if (tte.Tenant.IsCurrentTenant && !tte.Tenant.IsBiTenancy) {
                                            __builder4.AddContent(289, "                                                                    ");
                                            __builder4.OpenElement(290, "div");
                                            __builder4.AddAttribute(291, "class", "mat-layout-grid-cell");
                                            __builder4.AddMarkupContent(292, "\r\n                                                                        ");
                                            __builder4.OpenElement(293, "div");
                                            __builder4.AddAttribute(294, "class", "profile-page__info-item");
                                            __builder4.AddMarkupContent(295, "\r\n                                                                            ");
                                            __builder4.OpenElement(296, "span");
                                            __builder4.AddAttribute(297, "class", "profile-page__label");
                                            __builder4.AddContent(298, CurrentLanguageHashtable["TENANTNUMBER"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(299, "\r\n                                                                            ");
                                            __builder4.OpenElement(300, "p");
                                            __builder4.AddAttribute(301, "class", "profile-page__value");
                                            __builder4.AddContent(302, tte.Tenant.CompanyNo);
                                            __builder4.AddContent(303, "-");
                                            __builder4.AddContent(304, tte.Tenant.DepartmentNo);
                                            __builder4.AddContent(305, "-");
                                            __builder4.AddContent(306, tte.Tenant.TenancyNo);
                                            __builder4.AddContent(307, "-");
                                            __builder4.AddContent(308, tte.Tenant.TenantNo);
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(309, "\r\n                                                                        ");
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(310, "\r\n                                                                    ");
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(311, "\r\n");
                                        }
                                    }
                                }
                            }
                            if (egusercontainer.IsMember && member != null) {
                                __builder4.AddContent(312, "                                                        ");
                                __builder4.OpenElement(313, "div");
                                __builder4.AddAttribute(314, "class", "mat-layout-grid-cell");
                                __builder4.AddMarkupContent(315, "\r\n                                                            ");
                                __builder4.OpenElement(316, "div");
                                __builder4.AddAttribute(317, "class", "profile-page__info-item");
                                __builder4.AddMarkupContent(318, "\r\n                                                                ");
                                // The label and the value are fixed Danish text, not looked up in
                                // the language table. They are shown for any member whose member
                                // data loaded.
                                __builder4.AddMarkupContent(319, "<span class=\"profile-page__label\">Medlem</span>\r\n                                                                ");
                                __builder4.AddMarkupContent(320, "<p class=\"profile-page__value\">Ja</p>\r\n");
                                // The hint points to the memberships panel, which is controlled by
                                // the same setting.
                                if (showProfileMemberOptions) {
                                    __builder4.AddContent(321, "                                                                    ");
                                    __builder4.AddMarkupContent(322, "<span class=\"profile-page__description\">Se medlemsskaber for flere informationer</span>\r\n");
                                }
                                __builder4.AddContent(323, "                                                            ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(324, "\r\n                                                        ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(325, "\r\n");
                            }
                            __builder4.AddMarkupContent(326, "\r\n\r\n\r\n\r\n\r\n                                                ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(327, "\r\n                                            ");
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(328, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(329, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(330, "\r\n");
                    // showPBS is set only by GetPBSInfo, after a non-null result. This panel can
                    // therefore appear one render later than the rest of the page.
                    if (showPBS && !string.IsNullOrEmpty(pbsServiceUrl)) {
                        __builder2.AddContent(331, "                                        ");
                        __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(332);
                        __builder2.AddAttribute(333, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.AddMarkupContent(334, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(335);
                            __builder3.AddAttribute(336, "Class", "profile-page__panelSummary");
                            __builder3.AddAttribute(337, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(338, "\r\n                                                ");
                                __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(339);
                                __builder4.AddAttribute(340, "Class", "profile-page__header");
                                __builder4.AddAttribute(341, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddMarkupContent(342, "\r\n\r\n                                                    ");
                                    __builder5.OpenElement(343, "span");
                                    __builder5.AddAttribute(344, "class", "profile-page__panelHeader");
                                    __builder5.AddMarkupContent(345, "\r\n                                                        ");
                                    __builder5.OpenElement(346, "span");
                                    __builder5.AddAttribute(347, "class", "profile-page__panelHeader-text");
                                    __builder5.AddMarkupContent(348, "\r\n                                                            ");
                                    __builder5.AddContent(349, CurrentLanguageHashtable["JOIN"]);
                                    __builder5.AddContent(350, " ");
                                    __builder5.AddContent(351, CurrentLanguageHashtable["PAYMENTSERVICEUP"]);
                                    __builder5.AddMarkupContent(352, "\r\n                                                        ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(353, "\r\n                                                    ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(354, "\r\n                                                ");
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(355, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(356, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(357);
                            __builder3.AddAttribute(358, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(359, "\r\n                                                ");
                                __builder4.OpenElement(360, "div");
                                __builder4.AddAttribute(361, "class", "mat-layout-grid profile-page__memb-grid");
                                __builder4.AddMarkupContent(362, "\r\n\r\n                                                    ");
                                __builder4.OpenElement(363, "div");
                                __builder4.AddAttribute(364, "class", " mat-expansion-panel__content");
                                __builder4.AddContent(365, CurrentLanguageHashtable["PAYMENTSERVICETEXT"]);
                                __builder4.AddContent(366, "  ");
                                __builder4.AddContent(367, netsNumber);
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(368, "\r\n\r\n                                                    ");
                                __builder4.OpenElement(369, "div");
                                __builder4.AddAttribute(370, "class", "mat-layout-grid-inner");
                                __builder4.AddMarkupContent(371, "\r\n\r\n                                                        ");
                                __builder4.OpenElement(372, "iframe");
                                __builder4.AddAttribute(373, "src", pbsServiceUrl);
                                // The frame has a fixed height of 600, whatever the height of the
                                // page it loads.
                                __builder4.AddAttribute(374, "height", "600");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(375, "\r\n\r\n\r\n\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(376, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(377, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(378, "\r\n                                        ");
                        }
                        ));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(379, "\r\n");
                    }
                    // Needs both the ShowSMSService setting and a non-empty address. The address
                    // is read only when that setting is on.
                    if (showSmsService && !string.IsNullOrEmpty(smsServiceIframeUrl))
                    {
                        __builder2.AddContent(380, "                                        ");
                        __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(381);
                        __builder2.AddAttribute(382, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.AddMarkupContent(383, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(384);
                            __builder3.AddAttribute(385, "Class", "profile-page__panelSummary");
                            __builder3.AddAttribute(386, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(387, "\r\n                                                ");
                                __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(388);
                                __builder4.AddAttribute(389, "Class", "profile-page__header");
                                __builder4.AddAttribute(390, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddMarkupContent(391, "\r\n\r\n                                                    ");
                                    __builder5.OpenElement(392, "span");
                                    __builder5.AddAttribute(393, "class", "profile-page__panelHeader");
                                    __builder5.AddMarkupContent(394, "\r\n                                                        ");
                                    __builder5.OpenElement(395, "span");
                                    __builder5.AddAttribute(396, "class", "profile-page__panelHeader-text");
                                    __builder5.AddMarkupContent(397, "\r\n                                                            ");
                                    __builder5.AddContent(398, CurrentLanguageHashtable["JOIN"]);
                                    // The words after the translated JOIN are fixed English text.
                                    __builder5.AddMarkupContent(399, " SMS service\r\n                                                        ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(400, "\r\n                                                    ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(401, "\r\n                                                ");
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(402, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(403, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(404);
                            __builder3.AddAttribute(405, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(406, "\r\n                                                ");
                                __builder4.OpenElement(407, "div");
                                __builder4.AddAttribute(408, "class", "mat-layout-grid profile-page__memb-grid");
                                __builder4.AddMarkupContent(409, "\r\n\r\n\r\n");
                                // With SmsServiceAsLink set, the same address opens in a new tab
                                // instead of being embedded. The link text and its tooltip use the
                                // same translation.
                                if(smsServiceAsLink){
                                    __builder4.AddContent(410, "                                                        ");
                                    __builder4.OpenElement(411, "div");
                                    __builder4.AddAttribute(412, "class", "markup-overwrite");
                                    __builder4.AddMarkupContent(413, "\r\n                                                            ");
                                    __builder4.OpenElement(414, "div");
                                    __builder4.AddMarkupContent(415, "\r\n                                                                ");
                                    __builder4.OpenElement(416, "a");
                                    __builder4.AddAttribute(417, "href", smsServiceIframeUrl);
                                    __builder4.AddAttribute(418, "target", "_blank");
                                    __builder4.AddAttribute(419, "title", CurrentLanguageHashtable["GO_TO_SMS_SERVICE"]);
                                    __builder4.AddContent(420, CurrentLanguageHashtable["GO_TO_SMS_SERVICE"]);
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(421, "\r\n                                                            ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(422, "\r\n\r\n                                                        ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(423, "\r\n");
                                }
                                else{
                                    __builder4.AddContent(424, "                                                        ");
                                    __builder4.OpenElement(425, "div");
                                    __builder4.AddAttribute(426, "class", "mat-layout-grid-inner");
                                    __builder4.AddMarkupContent(427, "\r\n\r\n                                                            ");
                                    __builder4.OpenElement(428, "iframe");
                                    __builder4.AddAttribute(429, "src", smsServiceIframeUrl);
                                    __builder4.AddAttribute(430, "height", "600");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(431, "\r\n\r\n\r\n\r\n                                                        ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(432, "\r\n");
                                }
                                __builder4.AddMarkupContent(433, "\r\n\r\n\r\n\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(434, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(435, "\r\n                                        ");
                        }
                        ));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(436, "\r\n");
                    }
                    __builder2.AddContent(437, "                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(438);
                    __builder2.AddAttribute(439, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(440, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(441);
                        __builder3.AddAttribute(442, "Class", "profile-page__panelSummary");
                        __builder3.AddAttribute(443, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(444, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(445);
                            __builder4.AddAttribute(446, "Class", "profile-page__header");
                            __builder4.AddAttribute(447, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(448, "\r\n                                                ");
                                // This panel heading is fixed Danish text, unlike the other
                                // headings, which come from the language table.
                                __builder5.AddMarkupContent(449, "<span class=\"profile-page__panelHeader\">\r\n                                                    <span class=\"profile-page__panelHeader-text\">\r\n                                                        Adresseoplysninger\r\n                                                    </span>\r\n                                                </span>\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(450, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(451, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(452);
                        __builder3.AddAttribute(453, "Id", "adresseoplysninger-js");
                        __builder3.AddAttribute(454, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(455, "\r\n\r\n\r\n");
                            // Editable address fields appear only for members who are not tenants.
                            // Their values are written straight into member.Member and sent by
                            // saveAddressInfo. A user who is both tenant and member gets only the
                            // read-only tenant address below. A user who is neither gets an empty
                            // panel.
                            if (!egusercontainer.IsTenant && egusercontainer.IsMember && member != null) {
                                string tClasses = "profile-page__textField custom-textfield-transparent";
                                string inputClasses = "addres-input-js";
                                __builder4.AddContent(456, "                                                ");
                                __builder4.OpenElement(457, "fieldset");
                                __builder4.AddAttribute(458, "class", "profile-page__fieldset fieldset-adr-co");
                                __builder4.AddMarkupContent(459, "\r\n                                                    ");
                                __builder4.OpenElement(460, "div");
                                __builder4.AddAttribute(461, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(462, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-map-marker-alt\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(463);
                                __builder4.AddAttribute(464, "Class", tClasses);
                                __builder4.AddAttribute(465, "Id", "adr-co");
                                __builder4.AddAttribute(466, "InputExtendedAttributes", inputClasses);
                                __builder4.AddAttribute(467, "Label", CurrentLanguageHashtable["COADDRESS"].ToString());
                                __builder4.AddAttribute(468, "Type", "text");
                                __builder4.AddAttribute(469, "FullWidth", true);
                                // Binds directly to member.Member, which saveAddressInfo sends as
                                // it stands.
                                __builder4.AddAttribute(470, "Value", member.Member.CoAddress);
                                __builder4.AddAttribute(471, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => member.Member.CoAddress = __value, member.Member.CoAddress)));
                                __builder4.AddAttribute(472, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => member.Member.CoAddress));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(473, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(474, "\r\n                                                    ");
                                __builder4.OpenElement(475, "span");
                                __builder4.AddAttribute(476, "class", "profile-page__error error-adr-co");
                                __builder4.AddMarkupContent(477, "\r\n                                                        ");
                                __builder4.AddContent(478, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(479, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(480, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(481, "\r\n");
                                __builder4.AddContent(482, "                                                ");
                                __builder4.OpenElement(483, "fieldset");
                                __builder4.AddAttribute(484, "class", "profile-page__fieldset fieldset-adr-adresse");
                                __builder4.AddMarkupContent(485, "\r\n                                                    ");
                                __builder4.OpenElement(486, "div");
                                __builder4.AddAttribute(487, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(488, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-map-marker-alt\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(489);
                                __builder4.AddAttribute(490, "Class", tClasses);
                                __builder4.AddAttribute(491, "Id", "adr-adresse");
                                __builder4.AddAttribute(492, "InputExtendedAttributes", inputClasses);
                                __builder4.AddAttribute(493, "Label", CurrentLanguageHashtable["ADDRESS"].ToString());
                                __builder4.AddAttribute(494, "Type", "text");
                                __builder4.AddAttribute(495, "FullWidth", true);
                                __builder4.AddAttribute(496, "Value", member.Member.Address);
                                __builder4.AddAttribute(497, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => member.Member.Address = __value, member.Member.Address)));
                                __builder4.AddAttribute(498, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => member.Member.Address));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(499, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(500, "\r\n                                                    ");
                                __builder4.OpenElement(501, "span");
                                __builder4.AddAttribute(502, "class", "profile-page__error error-adr-adresse");
                                __builder4.AddMarkupContent(503, "\r\n                                                        ");
                                __builder4.AddContent(504, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(505, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(506, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(507, "\r\n");
                                __builder4.AddContent(508, "                                                ");
                                __builder4.OpenElement(509, "fieldset");
                                __builder4.AddAttribute(510, "class", "profile-page__fieldset fieldset-adr-postnummer");
                                __builder4.AddMarkupContent(511, "\r\n                                                    ");
                                __builder4.OpenElement(512, "div");
                                __builder4.AddAttribute(513, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(514, "\r\n                                                        <span class=\"profile-page__icon fa-lgn fas fa-city\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(515);
                                __builder4.AddAttribute(516, "Class", tClasses);
                                __builder4.AddAttribute(517, "Id", "adr-postnummer");
                                __builder4.AddAttribute(518, "InputExtendedAttributes", inputClasses);
                                __builder4.AddAttribute(519, "Label", CurrentLanguageHashtable["POSTNUMBERANDCITY"].ToString());
                                __builder4.AddAttribute(520, "Type", "text");
                                __builder4.AddAttribute(521, "FullWidth", true);
                                __builder4.AddAttribute(522, "Value", member.Member.PostalCodeCity);
                                __builder4.AddAttribute(523, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => member.Member.PostalCodeCity = __value, member.Member.PostalCodeCity)));
                                __builder4.AddAttribute(524, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => member.Member.PostalCodeCity));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(525, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(526, "\r\n                                                    ");
                                __builder4.OpenElement(527, "span");
                                __builder4.AddAttribute(528, "class", "profile-page__error error-adr-postnummer");
                                __builder4.AddMarkupContent(529, "\r\n                                                        ");
                                __builder4.AddContent(530, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(531, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(532, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(533, "\r\n");
                                __builder4.AddContent(534, "                                                ");
                                __builder4.OpenElement(535, "fieldset");
                                __builder4.AddAttribute(536, "class", "profile-page__fieldset fieldset-adr-land");
                                __builder4.AddMarkupContent(537, "\r\n                                                    ");
                                __builder4.OpenElement(538, "div");
                                __builder4.AddAttribute(539, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(540, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-globe-europe\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(541);
                                __builder4.AddAttribute(542, "Class", tClasses);
                                __builder4.AddAttribute(543, "Id", "adr-land");
                                __builder4.AddAttribute(544, "InputExtendedAttributes", inputClasses);
                                __builder4.AddAttribute(545, "Label", CurrentLanguageHashtable["COUNTRY"].ToString());
                                __builder4.AddAttribute(546, "Type", "text");
                                __builder4.AddAttribute(547, "FullWidth", true);
                                __builder4.AddAttribute(548, "Value", member.Member.Country);
                                __builder4.AddAttribute(549, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => member.Member.Country = __value, member.Member.Country)));
                                __builder4.AddAttribute(550, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => member.Member.Country));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(551, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(552, "\r\n                                                    ");
                                __builder4.OpenElement(553, "span");
                                __builder4.AddAttribute(554, "class", "profile-page__error error-adr-land");
                                __builder4.AddMarkupContent(555, "\r\n                                                        ");
                                __builder4.AddContent(556, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(557, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(558, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(559, "\r\n");
                                __builder4.AddContent(560, "                                                ");
                                __builder4.OpenComponent<MatBlazor.MatThemeProvider>(561);
                                __builder4.AddAttribute(562, "Theme", (profileTheme));
                                __builder4.AddAttribute(563, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddMarkupContent(564, "\r\n                                                    ");
                                    __builder5.OpenComponent<MatBlazor.MatButton>(565);
                                    __builder5.AddAttribute(566, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, saveAddressInfo));
                                    __builder5.AddAttribute(567, "Raised", true);
                                    __builder5.AddAttribute(568, "Id", "adrsubmitBtn");
                                    __builder5.AddAttribute(569, "Label", CurrentLanguageHashtable["SAVE_CONTACTINFORMATION"].ToString());
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(570, "\r\n                                                ");
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(571, "\r\n");
                            }
                            // Tenants see their address and postal city read-only. The values come
                            // from egusercontainer and cannot be changed on this page.
                            if (egusercontainer.IsTenant)
                            {
                                string tClasses = "profile-page__textField custom-textfield-transparent";
                                __builder4.AddContent(572, "                                                ");
                                __builder4.OpenElement(573, "fieldset");
                                __builder4.AddAttribute(574, "class", "profile-page__fieldset");
                                __builder4.AddMarkupContent(575, "\r\n                                                    ");
                                __builder4.OpenElement(576, "div");
                                __builder4.AddAttribute(577, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(578, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-map-marker-alt\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(579);
                                __builder4.AddAttribute(580, "Class", tClasses);
                                __builder4.AddAttribute(581, "Label", CurrentLanguageHashtable["ADDRESS"].ToString());
                                __builder4.AddAttribute(582, "Type", "text");
                                __builder4.AddAttribute(583, "FullWidth", true);
                                __builder4.AddAttribute(584, "HelperTextPersistent", true);
                                __builder4.AddAttribute(585, "ReadOnly", true);
                                __builder4.AddAttribute(586, "Value", egusercontainer.Address);
                                __builder4.AddAttribute(587, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.Address = __value, egusercontainer.Address)));
                                __builder4.AddAttribute(588, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.Address));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(589, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(590, "\r\n                                                    ");
                                __builder4.OpenElement(591, "span");
                                __builder4.AddAttribute(592, "class", "profile-page__error");
                                __builder4.AddMarkupContent(593, "\r\n                                                        ");
                                __builder4.AddContent(594, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(595, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(596, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(597, "\r\n");
                                __builder4.AddContent(598, "                                                ");
                                __builder4.OpenElement(599, "fieldset");
                                __builder4.AddAttribute(600, "class", "profile-page__fieldset");
                                __builder4.AddMarkupContent(601, "\r\n                                                    ");
                                __builder4.OpenElement(602, "div");
                                __builder4.AddAttribute(603, "class", "profile-page__fieldset-inner");
                                __builder4.AddMarkupContent(604, "\r\n                                                        <span class=\"profile-page__icon fa-lg fas fa-city\"></span>\r\n                                                        ");
                                __builder4.OpenComponent<MatBlazor.MatTextField<string>>(605);
                                __builder4.AddAttribute(606, "Class", tClasses);
                                __builder4.AddAttribute(607, "Label", CurrentLanguageHashtable["POSTNUMBERANDCITY"].ToString());
                                __builder4.AddAttribute(608, "FullWidth", true);
                                __builder4.AddAttribute(609, "Type", "text");
                                __builder4.AddAttribute(610, "HelperTextPersistent", true);
                                __builder4.AddAttribute(611, "ReadOnly", true);
                                __builder4.AddAttribute(612, "Value", egusercontainer.ZipCity);
                                __builder4.AddAttribute(613, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => egusercontainer.ZipCity = __value, egusercontainer.ZipCity)));
                                __builder4.AddAttribute(614, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => egusercontainer.ZipCity));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(615, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(616, "\r\n                                                    ");
                                __builder4.OpenElement(617, "span");
                                __builder4.AddAttribute(618, "class", "profile-page__error");
                                __builder4.AddMarkupContent(619, "\r\n                                                        ");
                                __builder4.AddContent(620, CurrentLanguageHashtable["INPUTFIELDREQUIRED"]);
                                __builder4.AddMarkupContent(621, "\r\n                                                    ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(622, "\r\n                                                ");
                                __builder4.CloseElement();
                                __builder4.AddMarkupContent(623, "\r\n");
                            }
                            __builder4.AddMarkupContent(624, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(625, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(626, "\r\n\r\n");
                    // The memberships panel needs all three: IsMember, the
                    // showProfileMemberOptions setting and a loaded member.
                    if (egusercontainer.IsMember && showProfileMemberOptions && member != null)
                    {
                        __builder2.AddContent(627, "                                        ");
                        __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(628);
                        __builder2.AddAttribute(629, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.AddMarkupContent(630, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(631);
                            __builder3.AddAttribute(632, "Class", "profile-page__panelSummary");
                            __builder3.AddAttribute(633, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(634, "\r\n                                                ");
                                __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(635);
                                __builder4.AddAttribute(636, "Class", "profile-page__header");
                                __builder4.AddAttribute(637, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddMarkupContent(638, "\r\n\r\n                                                    ");
                                    __builder5.OpenElement(639, "span");
                                    __builder5.AddAttribute(640, "class", "profile-page__panelHeader");
                                    __builder5.AddMarkupContent(641, "\r\n                                                        ");
                                    __builder5.OpenElement(642, "span");
                                    __builder5.AddAttribute(643, "class", "profile-page__panelHeader-text");
                                    __builder5.AddMarkupContent(644, "\r\n                                                            ");
                                    __builder5.AddContent(645, CurrentLanguageHashtable["MEMBERSHIPS"].ToString());
                                    __builder5.AddMarkupContent(646, "\r\n                                                        ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(647, "\r\n                                                    ");
                                    __builder5.CloseElement();
                                    __builder5.AddMarkupContent(648, "\r\n\r\n                                                ");
                                }
                                ));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(649, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(650, "\r\n                                            ");
                            __builder3.OpenComponent<MatBlazor.MatExpansionPanelDetails>(651);
                            __builder3.AddAttribute(652, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.AddMarkupContent(653, "\r\n\r\n");
                                // member.MembershipsEnriched must be non-null whenever this panel
                                // shows, because the panel's condition checks member but not this
                                // list. Each entry produces its own grid block with status,
                                // company, optional housing type, dates and waiting-list type.
                                foreach (var ms in member.MembershipsEnriched)
                                {
                                    __builder4.AddContent(654, "                                                    ");
                                    __builder4.OpenElement(655, "div");
                                    __builder4.AddAttribute(656, "class", "mat-layout-grid profile-page__memb-grid");
                                    __builder4.AddMarkupContent(657, "\r\n                                                        ");
                                    __builder4.OpenElement(658, "div");
                                    __builder4.AddAttribute(659, "class", "mat-layout-grid-inner");
                                    __builder4.AddMarkupContent(660, "\r\n                                                            ");
                                    __builder4.OpenElement(661, "div");
                                    __builder4.AddAttribute(662, "class", "mat-layout-grid-cell");
                                    __builder4.AddMarkupContent(663, "\r\n                                                                ");
                                    __builder4.OpenElement(664, "div");
                                    __builder4.AddAttribute(665, "class", "profile-page__info-item");
                                    __builder4.AddMarkupContent(666, "\r\n\r\n                                                                    ");
                                    __builder4.AddMarkupContent(667, "<span class=\"profile-page__label\">Status</span>\r\n");
                                    // Status is compared as a string. "0", "1" and "9" each get a
                                    // fixed Danish label that is not taken from the language
                                    // table. Any other code leaves the Status label with no value
                                    // under it.
                                    switch (ms.Status)
                                    {
                                        case "0":
                                            __builder4.AddContent(668, "                                                                            ");
                                            __builder4.AddMarkupContent(669, "<p class=\"profile-page__value\">Aktiv</p>\r\n                                                                            ");
                                            __builder4.OpenElement(670, "span");
                                            __builder4.AddAttribute(671, "class", "profile-page__description");
                                            __builder4.AddContent(672, CurrentLanguageHashtable["RECEIVEOFFERS"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(673, "\r\n");
                                            break;
                                        case "1":
                                            __builder4.AddContent(674, "                                                                            ");
                                            __builder4.AddMarkupContent(675, "<p class=\"profile-page__value\">Bero</p>\r\n                                                                            ");
                                            __builder4.OpenElement(676, "span");
                                            __builder4.AddAttribute(677, "class", "profile-page__description");
                                            __builder4.AddContent(678, CurrentLanguageHashtable["NOTRECEIVEOFFERS"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(679, "\r\n");
                                            break;
                                        case "9":
                                            __builder4.AddContent(680, "                                                                            ");
                                            __builder4.AddMarkupContent(681, "<p class=\"profile-page__value\">Internet aktiv</p>\r\n                                                                            ");
                                            __builder4.OpenElement(682, "span");
                                            __builder4.AddAttribute(683, "class", "profile-page__description");
                                            __builder4.AddContent(684, CurrentLanguageHashtable["NOTRECEIVEOFFERS"].ToString());
                                            __builder4.CloseElement();
                                            __builder4.AddMarkupContent(685, "\r\n");
                                            break;
                                        default:
                                            break;
                                    }
                                    __builder4.AddMarkupContent(686, "\r\n                                                                ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(687, "\r\n                                                            ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(688, "\r\n\r\n                                                            ");
                                    __builder4.OpenElement(689, "div");
                                    __builder4.AddAttribute(690, "class", "mat-layout-grid-cell");
                                    __builder4.AddMarkupContent(691, "\r\n\r\n                                                                ");
                                    __builder4.OpenElement(692, "div");
                                    __builder4.AddAttribute(693, "class", "profile-page__info-item");
                                    __builder4.AddMarkupContent(694, "\r\n                                                                    ");
                                    __builder4.OpenElement(695, "span");
                                    __builder4.AddAttribute(696, "class", "profile-page__label");
                                    __builder4.AddContent(697, CurrentLanguageHashtable["MEMBER_OF"].ToString());
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(698, "\r\n                                                                    ");
                                    __builder4.OpenElement(699, "p");
                                    __builder4.AddAttribute(700, "class", "profile-page__value");
                                    __builder4.AddContent(701, ms.CompanyName);
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(702, "\r\n                                                                ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(703, "\r\n                                                            ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(704, "\r\n");
                                    if (!string.IsNullOrEmpty(ms.TenancyTypeName))
                                    {
                                        __builder4.AddContent(705, "                                                                ");
                                        __builder4.OpenElement(706, "div");
                                        __builder4.AddAttribute(707, "class", "mat-layout-grid-cell");
                                        __builder4.AddMarkupContent(708, "\r\n                                                                    ");
                                        __builder4.OpenElement(709, "div");
                                        __builder4.AddAttribute(710, "class", "profile-page__info-item");
                                        __builder4.AddMarkupContent(711, "\r\n                                                                        ");
                                        __builder4.OpenElement(712, "span");
                                        __builder4.AddAttribute(713, "class", "profile-page__label");
                                        __builder4.AddContent(714, CurrentLanguageHashtable["HOUSINGTYPE"].ToString());
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(715, "\r\n                                                                        ");
                                        __builder4.OpenElement(716, "p");
                                        __builder4.AddAttribute(717, "class", "profile-page__value");
                                        __builder4.AddContent(718, ms.TenancyTypeName);
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(719, "\r\n                                                                    ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(720, "\r\n                                                                ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(721, "\r\n");
                                    }
                                    if (ms.ActivationDate.HasValue)
                                    {
                                        __builder4.AddContent(722, "                                                                ");
                                        __builder4.OpenElement(723, "div");
                                        __builder4.AddAttribute(724, "class", "mat-layout-grid-cell");
                                        __builder4.AddMarkupContent(725, "\r\n                                                                    ");
                                        __builder4.OpenElement(726, "div");
                                        __builder4.AddAttribute(727, "class", "profile-page__info-item");
                                        __builder4.AddMarkupContent(728, "\r\n                                                                        ");
                                        __builder4.OpenElement(729, "span");
                                        __builder4.AddAttribute(730, "class", "profile-page__label");
                                        __builder4.AddContent(731, CurrentLanguageHashtable["ACTIVATED"].ToString());
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(732, "\r\n                                                                        ");
                                        __builder4.OpenElement(733, "p");
                                        __builder4.AddAttribute(734, "class", "profile-page__value");
                                        // In a custom format, "/" is replaced by the current
                                        // culture's date separator, so the output may use dashes
                                        // or dots instead. "yyy" prints at least three year
                                        // digits, so four-digit years appear in full.
                                        __builder4.AddContent(735, ms.ActivationDate.Value.ToString("dd/MM/yyy"));
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(736, "\r\n                                                                    ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(737, "\r\n                                                                ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(738, "\r\n");
                                    }
                                    if(!string.IsNullOrEmpty(ms.WaitListType)){
                                        __builder4.AddContent(739, "                                                                ");
                                        __builder4.OpenElement(740, "div");
                                        __builder4.AddAttribute(741, "class", "mat-layout-grid-cell");
                                        __builder4.AddMarkupContent(742, "\r\n                                                                    ");
                                        __builder4.OpenElement(743, "div");
                                        __builder4.AddAttribute(744, "class", "profile-page__info-item");
                                        __builder4.AddMarkupContent(745, "\r\n                                                                        ");
                                        __builder4.OpenElement(746, "span");
                                        __builder4.AddAttribute(747, "class", "profile-page__label");
                                        __builder4.AddContent(748, CurrentLanguageHashtable["WAITINGLIST_TYPE"].ToString());
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(749, "\r\n                                                                        ");
                                        __builder4.OpenElement(750, "p");
                                        __builder4.AddAttribute(751, "class", "profile-page__value");
                                        __builder4.AddContent(752, ms.WaitListType);
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(753, "\r\n                                                                    ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(754, "\r\n                                                                ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(755, "\r\n");
                                    }
                                    __builder4.AddContent(756, "                                                            ");
                                    __builder4.OpenElement(757, "div");
                                    __builder4.AddAttribute(758, "class", "mat-layout-grid-cell");
                                    __builder4.AddMarkupContent(759, "\r\n");
                                    // Only status "0" and "1" get a button, each switching to the
                                    // other state. "9" and unknown codes leave this grid cell
                                    // empty.
                                    if (ms.Status == "0")
                                    {
                                        __builder4.AddContent(760, "                                                                    ");
                                        __builder4.OpenComponent<MatBlazor.MatThemeProvider>(761);
                                        __builder4.AddAttribute(762, "Theme", (profileTheme));
                                        __builder4.AddAttribute(763, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                            __builder5.AddMarkupContent(764, "\r\n                                                                        ");
                                            __builder5.OpenComponent<MatBlazor.MatButton>(765);
                                            // In a C# foreach each iteration gets its own ms
                                            // variable. Each button's lambda therefore toggles its
                                            // own membership, not the last one in the list.
                                            __builder5.AddAttribute(766, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => toggleMemberShip(ms)));
                                            __builder5.AddAttribute(767, "Raised", true);
                                            __builder5.AddAttribute(768, "Class", "profile-page__btn");
                                            __builder5.AddAttribute(769, "Label", CurrentLanguageHashtable["CHANGETOBERO"].ToString());
                                            __builder5.CloseComponent();
                                            __builder5.AddMarkupContent(770, "\r\n                                                                    ");
                                        }
                                        ));
                                        __builder4.CloseComponent();
                                        __builder4.AddMarkupContent(771, "\r\n");
                                    }
                                    if (ms.Status == "1")
                                    {
                                        __builder4.AddContent(772, "                                                                    ");
                                        __builder4.OpenComponent<MatBlazor.MatThemeProvider>(773);
                                        __builder4.AddAttribute(774, "Theme", (profileTheme));
                                        __builder4.AddAttribute(775, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                            __builder5.AddMarkupContent(776, "\r\n                                                                        ");
                                            __builder5.OpenComponent<MatBlazor.MatButton>(777);
                                            __builder5.AddAttribute(778, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => toggleMemberShip(ms)));
                                            __builder5.AddAttribute(779, "Raised", true);
                                            __builder5.AddAttribute(780, "Class", "profile-page__btn");
                                            __builder5.AddAttribute(781, "Label", CurrentLanguageHashtable["CHANGETOACTIVE"].ToString());
                                            __builder5.CloseComponent();
                                            __builder5.AddMarkupContent(782, "\r\n                                                                    ");
                                        }
                                        ));
                                        __builder4.CloseComponent();
                                        __builder4.AddMarkupContent(783, "\r\n");
                                    }
                                    __builder4.AddContent(784, "                                                            ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(785, "\r\n\r\n");
                                    // Needs both a renewal date and the showMembershipRenewalDate
                                    // setting. It uses the same format as the activation date,
                                    // with the same culture-dependent separator.
                                    if (ms.RenewalDate.HasValue && showMembershipRenewalDate)
                                    {
                                        __builder4.AddContent(786, "                                                                ");
                                        __builder4.OpenElement(787, "div");
                                        __builder4.AddAttribute(788, "class", "mat-layout-grid-cell");
                                        __builder4.AddMarkupContent(789, "\r\n                                                                    ");
                                        __builder4.OpenElement(790, "div");
                                        __builder4.AddAttribute(791, "class", "profile-page__info-item");
                                        __builder4.AddMarkupContent(792, "\r\n                                                                        ");
                                        __builder4.OpenElement(793, "span");
                                        __builder4.AddAttribute(794, "class", "profile-page__label");
                                        __builder4.AddContent(795, CurrentLanguageHashtable["RENEWDATE"].ToString());
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(796, "\r\n                                                                        ");
                                        __builder4.OpenElement(797, "p");
                                        __builder4.AddAttribute(798, "class", "profile-page__value");
                                        __builder4.AddContent(799, ms.RenewalDate.Value.ToString("dd/MM/yyy"));
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(800, "\r\n                                                                    ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(801, "\r\n                                                                ");
                                        __builder4.CloseElement();
                                        __builder4.AddMarkupContent(802, "\r\n");
                                    }
                                    __builder4.AddContent(803, "                                                        ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(804, "\r\n                                                    ");
                                    __builder4.CloseElement();
                                    __builder4.AddMarkupContent(805, "\r\n");
                                }
                                __builder4.AddMarkupContent(806, "\r\n                                            ");
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(807, "\r\n                                        ");
                        }
                        ));
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(808, "\r\n");
                    }
                    __builder2.AddMarkupContent(809, "\r\n\r\n\r\n                                ");
                }
                ));
                __builder.CloseComponent();
                __builder.AddMarkupContent(810, "\r\n");
            }
            else
            {
                __builder.AddContent(811, "                                ");
                __builder.OpenComponent<MatBlazor.MatAccordion>(812);
                __builder.AddAttribute(813, "Multi", true);
                __builder.AddAttribute(814, "Class", "wow animate__fadeInUp contact__accordion");
                __builder.AddAttribute(815, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddMarkupContent(816, "\r\n                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(817);
                    // The placeholders are collapsed and hold only loading headings. There are
                    // always three of them, whichever panels the user gets once loading is done.
                    __builder2.AddAttribute(818, "Expanded", false);
                    __builder2.AddAttribute(819, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(820, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(821);
                        __builder3.AddAttribute(822, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(823, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(824);
                            __builder4.AddAttribute(825, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(826, "\r\n                                                <h2 class=\"contact__panelheader-title loading loading-h3\"></h2>\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(827, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(828, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(829, "\r\n                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(830);
                    __builder2.AddAttribute(831, "Expanded", false);
                    __builder2.AddAttribute(832, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(833, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(834);
                        __builder3.AddAttribute(835, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(836, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(837);
                            __builder4.AddAttribute(838, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(839, "\r\n                                                <h2 class=\"contact__panelheader-title loading loading-h3\"></h2>\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(840, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(841, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(842, "\r\n                                    ");
                    __builder2.OpenComponent<MatBlazor.MatExpansionPanel>(843);
                    __builder2.AddAttribute(844, "Expanded", false);
                    __builder2.AddAttribute(845, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.AddMarkupContent(846, "\r\n                                        ");
                        __builder3.OpenComponent<MatBlazor.MatExpansionPanelSummary>(847);
                        __builder3.AddAttribute(848, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddMarkupContent(849, "\r\n                                            ");
                            __builder4.OpenComponent<MatBlazor.MatExpansionPanelHeader>(850);
                            __builder4.AddAttribute(851, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.AddMarkupContent(852, "\r\n                                                <h2 class=\"contact__panelheader-title loading loading-h3\"></h2>\r\n                                            ");
                            }
                            ));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(853, "\r\n                                        ");
                        }
                        ));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(854, "\r\n                                    ");
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(855, "\r\n                                ");
                }
                ));
                __builder.CloseComponent();
                __builder.AddMarkupContent(856, "\r\n");
            }
            __builder.AddMarkupContent(857, "\r\n\r\n                        ");
            __builder.CloseElement();
            __builder.AddMarkupContent(858, "\r\n\r\n                    ");
            __builder.CloseElement();
            __builder.AddMarkupContent(859, "\r\n                ");
            __builder.CloseElement();
            __builder.AddMarkupContent(860, "\r\n            ");
            __builder.CloseElement();
            __builder.AddMarkupContent(861, "\r\n        ");
            __builder.CloseElement();
            __builder.AddMarkupContent(862, "\r\n\r\n\r\n    ");
            __builder.CloseElement();
            __builder.AddMarkupContent(863, "\r\n\r\n\r\n\r\n");
            __builder.CloseElement();
        }

	/// <summary>
	/// Set by dependency injection before any lifecycle method runs. null! only silences the
	/// nullable warnings until then.
	/// </summary>
	[Inject] private ITenantSettingsClient settingsClient { get; set; } = null!;
	[Inject] private IJSRuntime JSRuntime { get; set; } = null!;
	[Inject] private IMatToaster Toaster { get; set; } = null!;
	[Inject] NavigationManager navigationManager { get; set; } = null!;
	[Inject] ISessionStorageService sessionStorage { get; set; } = null!;
	[Inject] TenantClient tenantClient { get; set; } = null!;

	string userName = string.Empty;
	string userNameToShow = "ikke logget ind";
	string serialisedUser = "";
	string cookieValue = "sasa";

	ConsentInfo consentInfo = new ConsentInfo();
	/// <summary>
	/// Starts as an empty container. The server may replace it with null after loading or saving,
	/// and every use in the render checks for that.
	/// </summary>
	MemberContainer member = new MemberContainer();
	Tenant tenant = new Tenant();
	/// <summary>
	/// Starts empty and stays empty for users without a Tenant.
	/// </summary>
	List<TenantAndTenancy> userTenancies = new List<TenantAndTenancy>();
	/// <summary>
	/// Stays true until the settings are read for a signed-in user.
	/// </summary>
	bool showProfileMemberOptions = true;
	string pbsServiceUrl = string.Empty;
	string netsNumber = string.Empty;
	string smsServiceIframeUrl = string.Empty;

	bool loadingUser;
	bool showMembershipRenewalDate = false;

	bool showPBS = false;
	bool showSmsService = false;
	bool smsServiceAsLink = false;

	/// <summary>
	/// Starts as true so the consent button stays hidden until the setting is known.
	/// </summary>
	bool disableConsent = true;

	/// <summary>
	/// Bound to the contact and tenant fields and replaced as a whole on load and after each save.
	/// </summary>
	EgUserContainer egusercontainer { get; set; } = new EgUserContainer();
	/// <summary>
	/// Used for the save buttons and the membership buttons. Primary holds a CSS variable
	/// reference, so the color follows the stylesheet.
	/// </summary>
	MatTheme profileTheme = new MatTheme() { Primary = "var(--color-green);", OnPrimary = "white" };


	/// <summary>
	/// Loads the settings, the signed-in user and the data each panel needs. loadingUser is raised
	/// before the first await, so any render that happens while waiting shows only the placeholder
	/// panels, and those read no user data. It is lowered only on the signed-in path, after member,
	/// the settings flags and the tenancies are in place. The full tree therefore never sees
	/// half-loaded fields. The payment lookup is the one exception and may finish later.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		loadingUser = true;


		var settingsHashtable = await settingsClient.GetSettings();

		// Only the exact lowercase string "true" hides the consent button. "True", "1" or any
		// other value shows it. If the indexer returns null for a missing key, as a Hashtable
		// does, ToString throws and initialisation stops here, before the user is loaded.
		if (settingsHashtable["disableConsent"].ToString() == "true")
			disableConsent = true;
		else
			disableConsent = false; 

            // false is passed on this first load and true on the reloads after saving. What the
            // flag changes is decided inside TenantClient.
            var user = await tenantClient.GetCurrentEGUserAsync(false).ConfigureAwait(false);
		egusercontainer = user;
		// A null user, or a user without PasswordEnc, is treated as not signed in and sent to the
		// login page. On that path loadingUser stays true, so the placeholder panels remain until
		// navigation happens. The render never dereferences the null egusercontainer, because only
		// the placeholder branch runs.
		if (egusercontainer != null && egusercontainer.PasswordEnc != null)
		{

			member = await tenantClient.GetEGUserMemberContainer();

			// Convert.ToBoolean accepts "true" or "false" in any letter case, ignoring surrounding
			// whitespace. It throws FormatException for anything else, such as "1" or "yes". These
			// four flags are read only for signed-in users; otherwise they keep their field
			// defaults.
			showProfileMemberOptions = Convert.ToBoolean(settingsHashtable["showProfileMemberOptions"].ToString());
			showMembershipRenewalDate = Convert.ToBoolean(settingsHashtable["showMembershipRenewalDate"].ToString());

			 showSmsService = Convert.ToBoolean(settingsHashtable["ShowSMSService"].ToString());
			smsServiceAsLink = Convert.ToBoolean(settingsHashtable["SmsServiceAsLink"].ToString());

			// The SMS address is read only when the service is enabled, so a missing
			// SMSServiceIframeUrl key does no harm while ShowSMSService is false. The render also
			// requires the address to be non-empty before it shows the SMS panel.
			if (showSmsService == true)
			{
				smsServiceIframeUrl = settingsHashtable["SMSServiceIframeUrl"].ToString(); 
			}
	
			// tenant may be null. In that case the tenancies and the payment lookup are skipped,
			// userTenancies keeps its empty list, and only loadingUser is lowered.
			tenant = egusercontainer.Tenant;

			if (tenant != null)
			{
				userTenancies = await tenantClient.GetEGUserTenanciesContainer();


				// Payment information is requested only for billing type "G". For any other type
				// showPBS stays false, and the payment panel is never rendered.
				if (tenant.BillingType == "G")
				{
					// GetPBSInfo is not awaited. Initialisation carries on, and loadingUser drops
					// while the request may still be running, so the payment panel appears in a
					// later render that GetPBSInfo triggers itself. CompanyNo is nullable here,
					// and .Value throws InvalidOperationException when it has no value. That
					// exception ends OnInitializedAsync before loadingUser is lowered, so the page
					// stays on the placeholders.
					GetPBSInfo(tenant.CompanyNo.Value, tenant.DepartmentNo);

					// A blank or whitespace-only NetsNumber leaves netsNumber empty. The payment
					// panel text then ends after the translated sentence, with no number.
					if (!string.IsNullOrWhiteSpace(tenant.NetsNumber))
					{
						netsNumber = tenant.NetsNumber;
					}
				}

				StateHasChanged();
			}
			loadingUser = false;
			// Renders the full page now that loadingUser is false.
			StateHasChanged();

		}
		else
		{
			// forceLoad is false, so the app navigates to the login page without reloading the
			// whole page.
			navigationManager.NavigateTo("/Login", false);
		}

		StateHasChanged();
	}


	/// <summary>
	/// Fetches the payment-agreement data in the background. Because it returns void, no caller can
	/// await it or catch its failures. An exception escaping an async void method is raised on the
	/// synchronization context instead of reaching the caller, so every exception has to be caught
	/// inside. A null result leaves showPBS false and pbsServiceUrl empty, and the render needs
	/// both set before the panel shows.
	/// </summary>
	private async void GetPBSInfo(int companyNo, int departmentNo)
	{
		try
		{
			var result = await tenantClient.GetPBSInfo(companyNo, departmentNo).ConfigureAwait(false); ;

			if (result != null)
			{
				showPBS = true;
				// The frame address takes three fields of the result and puts them directly into
				// the query string. Every other query parameter is fixed text. Renaming or
				// dropping a parameter here changes what the external payment page receives.
				pbsServiceUrl = $"https://www.betalingsservice.dk/BS/?id=1&pbs={result.Pbs}&pbscheck={result.PbsCheck}&dbnr=&dbgr={result.Dbgr}&repeatKundeNr=false&kundenrLabel=Indtast+kundenummer&version=2&t";
				// Needed because this code runs after initialisation has already rendered the
				// page. Without it, the payment panel would stay hidden until some other event
				// caused a render.
				StateHasChanged();
			}
		}
		catch (Exception)
		{
			// Nobody awaits this method, so a failed request ends here and the PBS frame stays hidden.
		}
	}


	/// <summary>
	/// Saves the whole egusercontainer, including every edit made through the bound fields. Only an
	/// exception counts as failure: it shows the error toast and returns before reloading, so the
	/// typed values stay in the form. On success the user is fetched again and replaces the local
	/// object, so the form then shows the server's values, not just what was typed.
	/// </summary>
	private async void saveContactInfo(MouseEventArgs e)
	{
		try
		{
			var _contactInfoSaved = await tenantClient.saveContactInfo(egusercontainer);
		}
		catch (Exception)
		{
			// The server refused or failed the save.
			ShowToast(CurrentLanguageHashtable["ERROR"].ToString(), "", MatToastType.Danger);
			return;
		}

		egusercontainer = await tenantClient.GetCurrentEGUserAsync(true);

		// Needed because the handler is async void. The click callback counts as finished at the
		// first await, so the automatic render after the event runs before the new data arrives.
		StateHasChanged();
		ShowToast(CurrentLanguageHashtable["YOUR_CONTACT_INFORMATION_WAS_SAVED"].ToString(), "", MatToastType.Success);



	}

	/// <summary>
	/// Sends only member.Member, which holds the editable address fields, and replaces member with
	/// whatever the server returns. If that is null, the address fields and the memberships panel
	/// disappear on the next render, because both require member to be non-null. egusercontainer is
	/// then fetched again so the read-only tenant data matches the server too.
	/// </summary>
	private async void saveAddressInfo(MouseEventArgs e)
	{
		try
		{
			member = await tenantClient.saveMemberAddressInfo(member.Member);
		}
		catch (Exception)
		{
			ShowToast(CurrentLanguageHashtable["ERROR"].ToString(), "", MatToastType.Danger);
			return;
		}

		egusercontainer = await tenantClient.GetCurrentEGUserAsync(true);

		// Explicit render, for the same reason as after saving contact details.
		StateHasChanged();
		ShowToast(CurrentLanguageHashtable["YOUR_ADDRESS_WAS_SAVED"].ToString(), "", MatToastType.Success);
	}


	/// <summary>
	/// ms is the membership entry whose button was clicked. member is replaced by the server's
	/// reply, so the next render draws the list and its buttons from that reply. Both branches
	/// below show the same message, so the toast text does not depend on the status.
	/// </summary>
	private async void toggleMemberShip(MembershipEnriched ms)
	{
		try
		{
			member = await tenantClient.toggleMembership(ms);
		}
		catch (Exception)
		{
			ShowToast(CurrentLanguageHashtable["ERROR"].ToString(), "", MatToastType.Danger);
			return;
		}

		// Explicit render, because the click callback has already finished by the time the reply
		// arrives.
		StateHasChanged();

		if (ms.Status == "1")
		{
			ShowToast(CurrentLanguageHashtable["MEMBERSHIP_WAS_CHANGED"].ToString(), "", MatToastType.Success);
		}
		else
		{
			ShowToast(CurrentLanguageHashtable["MEMBERSHIP_WAS_CHANGED"].ToString(), "", MatToastType.Success);
		}

	}

	/// <summary>
	/// Toaster.Configuration is shared by every toast. Duration and class are therefore set again
	/// on each call and apply to toasts added from then on. For example, _className "wide" gives
	/// the class "custom-mattoaster wide", and an empty or null name gives just
	/// "custom-mattoaster". dur is in milliseconds, and the default is 5000.
	/// </summary>
	public void ShowToast(string message, string _className, MatToastType type, int dur = 5000)
	{
		Toaster.Configuration.VisibleStateDuration = dur;
		Toaster.Configuration.Class = string.IsNullOrEmpty(_className) ? "custom-mattoaster" : "custom-mattoaster " + _className;
		Toaster.Add(message, type);

	}




	/// <summary>
	/// The script function is called once, after the first render. If initialisation has not
	/// finished by then, that render shows only the placeholder panels. In that case the form
	/// fields are not yet in the page when the call runs.
	/// </summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			await JSRuntime.InvokeVoidAsync("profileforms", "OnAfterRenderAsync");
		}
	}

    }
}
