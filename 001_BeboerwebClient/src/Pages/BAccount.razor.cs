/*
 * Shows a tenant's account balance and transaction list, and lets the tenant send an application
 * against that account from a form dialog. The markup is built by hand in BuildRenderTree.
 * OnInitializedAsync loads the categories, the current user and, when that user passes its check,
 * the account wrapper. It then sets loaded, so the render switches from skeleton placeholders to
 * real content. A floating button and the dialog's cancel button both open and close the dialog
 * through toggleApplication. The send button runs sendForm, which builds an application from the
 * bound string fields and the chosen category, saves it through the case client and reports the
 * result with a toast.
 */
using MatBlazor;
using Blazored.SessionStorage;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Page component served at /baccount. Instead of Razor markup it overrides BuildRenderTree,
    /// and reads its labels from the CurrentLanguageHashtable it inherits from
    /// LanguageSettingsComponent.
    /// </summary>
    [Route("/baccount")]
    public class BAccount : LanguageSettingsComponent
    {
        /// <summary>
        /// Used only by ShowToast, which changes this toaster's shared configuration before each
        /// toast is added.
        /// </summary>
        [Inject] private IMatToaster Toaster { get; set; }
        [Inject] CategoryClient categoryClient { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] DepartmentClient departmentClient { get; set; }
        /// <summary>
        /// Called twice for the current user: with false during initialization and with true when
        /// an application is built. It also fetches the account wrapper.
        /// </summary>
        [Inject] TenantClient tenantClient { get; set; }
        /// <summary>
        /// Used only to save the finished application in sendForm.
        /// </summary>
        [Inject] CaseClient caseClient { get; set; }
        /// <summary>
        /// Used for the sticky-header and textarea scripts after loading, and to read the selected
        /// work type from the select element.
        /// </summary>
        [Inject] private IJSRuntime JSRuntime { get; set; }

        private List<PersonalDocument> personalDocuments = new List<PersonalDocument>();
        /// <summary>
        /// Starts as an empty container and is replaced in OnInitializedAsync. The dialog reads
        /// Name and Address from it, and the dialog is only built in the branch that needs account
        /// data, which is fetched only after this container passed its null checks.
        /// </summary>
        EgUserContainer egusercontainer = new EgUserContainer();
        /// <summary>
        /// Starts as an empty wrapper, so the render-time checks on Transactions and Balance work
        /// before loading. It stays this empty wrapper when the user check in OnInitializedAsync
        /// fails.
        /// </summary>
        BaccountWrapper baccountList = new BaccountWrapper();

        /// <summary>
        /// Category titles in the order the category client returned them. They become the select's
        /// options, so the first option shown matches the default workType.
        /// </summary>
        List<string> workTypes = new List<string>();
        /// <summary>
        /// The currently chosen category title. It is matched against categoryItems by title when
        /// the application is built; it stays "" when there are no categories.
        /// </summary>
        string workType = "";


        /// <summary>
        /// These five strings are bound to the dialog's inputs and copied as-is into the
        /// application. The amount is never parsed here, so "1.500,00" or any other text is sent
        /// unchanged.
        /// </summary>
        private string telephone = "";
        private string email = "";
        private string amount = "";
        private string description = "";
        private string companyname = "";

        Case caseItem = new Case { Active = true };

        /// <summary>
        /// Categories fetched by the title "BAccountApplication". This list feeds both the select
        /// options and the Category of a submitted application.
        /// </summary>
        List<CategoryItem> categoryItems = new List<CategoryItem>();


        /// <summary>
        /// Theme for the raised send button in the dialog actions.
        /// </summary>
        MatTheme baccountTheme = new MatTheme
        {
            Primary = "var(--color-green);",
            OnPrimary = "white"
        };

        /// <summary>
        /// Theme for the flat cancel button next to the send button.
        /// </summary>
        MatTheme baccountThemeleftBTN = new MatTheme
        {
            Primary = "var(--color-red);",
            OnPrimary = "black"
        };

        /// <summary>
        /// Set once, at the end of OnInitializedAsync, and never reset. While false, the render
        /// shows skeleton placeholders instead of data.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// True while sendForm is running. It disables the send button and switches its label.
        /// </summary>
        bool isProcessing = false;

        /// <summary>
        /// Builds three nested regions: the header cell, the balance cell, then the list section.
        /// Sequence numbers are fixed per source position, as Blazor's diffing expects. Inside
        /// loops the same numbers repeat on every iteration rather than counting up.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Computed once per render and shared by the balance display, the list branch and the
            // last-entry lookup. It is false for a null wrapper, a null list or an empty list.
            bool hasTransactions = baccountList != null && baccountList.Transactions != null && baccountList.Transactions.Any();

            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minbolig baccount");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "role", "contentinfo");
            builder.AddAttribute(6, "aria-label", "header section");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mat-layout-grid");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "mat-layout-grid-inner");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4 mat-layout-grid-cell-span-4__custom");
            // The header block is only added after loading; before that the grid cell stays empty.
            if (loaded)
            {
                builder.OpenComponent<HeaderBlock>(13);
                builder.AddAttribute(14, "IconName", "fa-file");
                builder.AddAttribute(15, "IconSize", "fa-4x");
                builder.AddAttribute(16, "Title", CurrentLanguageHashtable["MAINTENANCEACCOUNT"].ToString());
                builder.AddAttribute(17, "Class", "baccount");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8 baccount__span-8");
            // Three states: skeleton before loading, the balance when transactions exist, and
            // nothing otherwise. With a positive balance but no transactions, this cell stays
            // empty even though the list branch below opens.
            if (!loaded)
            {
                builder.AddMarkupContent(20, "<div class=\"baccount__saldo\"><div class=\"baccount__saldo-value loading loading-h3\"></div><div class=\"baccount__saldo-text loading loading-h4\"></div></div>");
            }
            else if (hasTransactions)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "baccount__saldo");
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "baccount__saldo-value");
                builder.AddAttribute(25, "style", "color:white");
                // "F" gives two decimals using the current culture's separator and no dot
                // replacement, so 1500 shows as "1500.00 kr." under a dot culture. Transaction
                // amounts below are shown with a comma instead.
                builder.AddContent(26, baccountList.Balance.ToString("F"));
                builder.AddContent(27, " kr.");
                builder.CloseElement();
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "baccount__saldo-text");
                builder.AddContent(30, CurrentLanguageHashtable["SALDOUPPER"]);
                builder.AddContent(31, " ");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "section");
            builder.AddAttribute(33, "role", "contentinfo");
            builder.AddAttribute(34, "aria-label", "beboer account dokumenter liste");

            // Skeleton list: twelve identical placeholder rows, each followed by a divider, shown
            // until loaded becomes true.
            if (!loaded)
            {
                builder.OpenComponent<MatList>(35);
                builder.AddAttribute(36, "ChildContent", (RenderFragment)(list =>
                {
                    for (int i = 0; i < 12; i++)
                    {
                        list.OpenComponent<MatListItem>(37);
                        list.AddAttribute(38, "class", "wow animate__fadeIn hide-mobile");
                        list.AddAttribute(39, "Href", "#");
                        list.AddAttribute(40, "ChildContent", (RenderFragment)(item =>
                        {
                            item.AddMarkupContent(41, "<div class=\"baccount__item\"><span class=\"baccount__item-border loading\"></span><div class=\"baccount__item-file\"><h3 class=\"baccount__item-title loading\"></h3><div class=\"baccount__item-categories loading\"><span></span></div><span class=\"baccount__item-date loading\"></span></div></div>");
                        }));
                        list.CloseComponent();
                        list.OpenComponent<MatListDivider>(42);
                        list.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }

            if (loaded)
            {
                builder.OpenComponent<MatList>(43);
                builder.AddAttribute(44, "Class", "baccount__list");
                builder.AddAttribute(45, "ChildContent", (RenderFragment)(list =>
                {
                    // Column header row. Its Id must stay equal to the id passed to the
                    // stickyheader script in OnInitializedAsync, or that script will not find it.
                    list.OpenComponent<MatListItem>(46);
                    list.AddAttribute(47, "Id", "baheaderme");
                    list.AddAttribute(48, "class", "wow animate__fadeIn hide-mobileX mdc-list__custom__header ");
                    list.AddAttribute(49, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenElement(50, "div");
                        item.AddAttribute(51, "class", "baccount__item");
                        item.AddMarkupContent(52, "<span class=\"baccount__item-border baccount__item-border--head\"></span>");
                        item.OpenElement(53, "div");
                        item.AddAttribute(54, "class", "baccount__item-file");
                        item.OpenElement(55, "h3");
                        item.AddAttribute(56, "class", "baccount__item-title");
                        item.AddContent(57, CurrentLanguageHashtable["ACCOUNT"]);
                        item.CloseElement();
                        item.OpenElement(58, "div");
                        item.AddAttribute(59, "class", "baccount__item-categories");
                        item.OpenElement(60, "span");
                        item.AddContent(61, CurrentLanguageHashtable["DATE"]);
                        item.CloseElement();
                        item.CloseElement();
                        item.OpenElement(62, "span");
                        item.AddAttribute(63, "class", "baccount__item-date");
                        item.AddContent(64, CurrentLanguageHashtable["AMOUNT"]);
                        item.AddMarkupContent(65, " <span class=\"baccount__item-kr\"></span>");
                        item.CloseElement();
                        item.CloseElement();
                        item.CloseElement();
                    }));
                    list.CloseComponent();
                }));
                builder.CloseComponent();

                // A positive balance with no transactions still opens this branch, so the loop
                // below must cope with an empty or null Transactions list; hasTransactions alone
                // does not guard it. A user without an account has no list at all and gets the
                // no-account text below.
                if (hasTransactions || (baccountList != null && baccountList.Balance > 0d))
                {
                    builder.OpenComponent<MatList>(66);
                    builder.AddAttribute(67, "Class", "baccount__list");
                    builder.AddAttribute(68, "ChildContent", (RenderFragment)(list =>
                    {
                        // Stays null when there are no transactions, which also skips every
                        // divider check in the loop below.
                        BaccountTransaction lastEntry = hasTransactions ? baccountList.Transactions.LastOrDefault() : null;
                        // The balance-only path above reaches this loop without the
                        // hasTransactions check, so a null Transactions list enumerates as empty.
                        foreach (BaccountTransaction entry in baccountList.Transactions ?? new List<BaccountTransaction>())
                        {
                            // Any negative amount gets the red border; zero and positive amounts
                            // get the green one.
                            string borderColor = "baccount__item-border " + (entry.Amount < 0d ? "baccount__item-border--red" : "baccount__item-border--green");
                            list.OpenComponent<MatListItem>(69);
                            list.AddAttribute(70, "Class", "wow animate__fadeIn");
                            list.AddAttribute(71, "ChildContent", (RenderFragment)(item =>
                            {
                                item.OpenElement(72, "div");
                                item.AddAttribute(73, "class", "baccount__item");
                                item.OpenElement(74, "span");
                                item.AddAttribute(75, "class", borderColor);
                                item.CloseElement();
                                item.OpenElement(76, "div");
                                item.AddAttribute(77, "class", "baccount__item-file");
                                item.OpenElement(78, "h3");
                                item.AddAttribute(79, "class", "baccount__item-title");
                                item.AddContent(80, entry.Text);
                                item.CloseElement();
                                item.OpenElement(81, "div");
                                item.AddAttribute(82, "class", "baccount__item-categories");
                                item.OpenElement(83, "span");
                                // Only month and four-digit year are shown, for example "03/"
                                // followed by the year; the day and time are dropped.
                                item.AddContent(84, entry.RegistrationDate.ToString("MM/yyyy"));
                                item.CloseElement();
                                item.CloseElement();
                                item.OpenElement(85, "span");
                                item.AddAttribute(86, "class", "baccount__item-date");
                                if (!string.IsNullOrEmpty(entry.Amount.ToString("F")))
                                {
                                    // "F" formats with the current culture, and then any dot
                                    // becomes a comma. So -75.5 under a dot culture gives "-75.50"
                                    // and then "-75,50", followed by the kr. suffix.
                                    item.AddContent(87, entry.Amount.ToString("F").Replace(".", ","));
                                    item.AddMarkupContent(88, "<span class=\"baccount__item-kr\">kr.</span>");
                                }
                                item.CloseElement();
                                item.CloseElement();
                                item.CloseElement();
                            }));
                            list.CloseComponent();
                            // Adds a divider after every entry except the one that Equals
                            // lastEntry. If several entries compare equal to the last one, all of
                            // them lose their divider.
                            if (lastEntry != null && !entry.Equals(lastEntry))
                            {
                                list.OpenComponent<MatListDivider>(89);
                                list.CloseComponent();
                            }
                        }
                    }));
                    builder.CloseComponent();

                    // Floating action button, shown only in the account branch. Its click flips
                    // showApplication, which opens the dialog below.
                    builder.OpenElement(90, "div");
                    builder.AddAttribute(91, "class", "floating-action-section");
                    builder.OpenComponent<MatTooltip>(92);
                    builder.AddAttribute(93, "Tooltip", CurrentLanguageHashtable["APPLYFORMAINTENANCE"].ToString());
                    builder.AddAttribute(94, "Position", MatTooltipPosition.Left);
                    builder.AddAttribute(95, "ChildContent", (RenderFragment<ForwardRef>)(context => tooltip =>
                    {
                        tooltip.OpenComponent<MatIconButton>(96);
                        tooltip.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => toggleApplication()));
                        tooltip.AddAttribute(98, "Class", "floating-action-section__btn");
                        tooltip.AddAttribute(99, "ChildContent", (RenderFragment)(icon =>
                        {
                            icon.AddMarkupContent(100, "<span class=\"far fa-cart-plus\" aria-hidden=\"true\"></span>");
                        }));
                        tooltip.CloseComponent();
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();

                    // The dialog's visibility is bound two ways. IsOpen reads showApplication, and
                    // IsOpenChanged writes it back when the dialog closes itself, so the field
                    // stays in step with what is on screen.
                    builder.OpenComponent<MatDialog>(101);
                    builder.AddAttribute(102, "Class", "modify-matdialog eeeeeeeeeeeeeeee");
                    builder.AddAttribute(103, "IsOpen", showApplication);
                    builder.AddAttribute(104, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { showApplication = value; }));
                    builder.AddAttribute(105, "ChildContent", (RenderFragment)(dialog =>
                    {
                        dialog.OpenComponent<MatDialogContent>(106);
                        dialog.AddAttribute(107, "Class", "modify-matdialog-content");
                        dialog.AddAttribute(108, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenElement(109, "div");
                            content.AddAttribute(110, "class", "baccount__setform ");

                            content.OpenElement(111, "div");
                            content.AddAttribute(112, "class", "baccount__header");
                            content.OpenElement(113, "h3");
                            content.AddAttribute(114, "class", "baccount__header-title");
                            content.AddContent(115, CurrentLanguageHashtable["APPLYFORMAINTENANCE"].ToString());
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(116, "div");
                            content.AddAttribute(117, "class", "baccount__body");

                            content.OpenElement(118, "div");
                            content.AddAttribute(119, "class", "baccount__body-left ");
                            content.OpenElement(120, "div");
                            content.AddAttribute(121, "class", "baccount__body-inner");

                            content.OpenElement(122, "div");
                            content.AddAttribute(123, "class", "baccount__profile");
                            content.OpenComponent<MatIcon>(124);
                            content.AddAttribute(125, "Class", "baccount__profile-icon");
                            content.AddAttribute(126, "Icon", "account_circle");
                            content.CloseComponent();
                            content.OpenElement(127, "div");
                            content.AddAttribute(128, "class", "baccount__profile-body");
                            content.OpenElement(129, "div");
                            // A boolean true renders the class attribute with no value, so these
                            // two lines carry no class of their own.
                            content.AddAttribute(130, "class", true);
                            content.AddContent(131, egusercontainer.Name);
                            content.CloseElement();
                            content.OpenElement(132, "div");
                            content.AddAttribute(133, "class", true);
                            content.AddContent(134, egusercontainer.Address);
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(135, "div");
                            // Name and address appear a second time here as labelled rows, besides
                            // the profile block above.
                            content.AddAttribute(136, "class", "baccount__body-item baccount__hidex");
                            content.OpenElement(137, "div");
                            content.AddAttribute(138, "class", "baccount__body-title");
                            content.AddContent(139, CurrentLanguageHashtable["NAME"].ToString());
                            content.CloseElement();
                            content.OpenElement(140, "div");
                            content.AddAttribute(141, "class", "baccount__body-value");
                            content.AddContent(142, egusercontainer.Name);
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(143, "div");
                            content.AddAttribute(144, "class", "baccount__body-item baccount__hide");
                            content.OpenElement(145, "div");
                            content.AddAttribute(146, "class", "baccount__body-title");
                            content.AddContent(147, CurrentLanguageHashtable["ADDRESS"].ToString());
                            content.CloseElement();
                            content.OpenElement(148, "div");
                            content.AddAttribute(149, "class", "baccount__body-value");
                            content.AddContent(150, egusercontainer.Address);
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(151, "div");
                            content.AddAttribute(152, "class", "baccount__body-item");
                            content.OpenElement(153, "div");
                            content.AddAttribute(154, "class", "baccount__body-title");
                            content.AddContent(155, CurrentLanguageHashtable["CHOOSETYPE"].ToString());
                            content.CloseElement();
                            content.OpenElement(156, "div");
                            content.AddAttribute(157, "class", "baccount__body-value");
                            // The select has no value binding. The browser shows the first option
                            // at first, which equals the default workType. Later choices reach
                            // workType only through setType on change.
                            content.OpenElement(158, "select");
                            content.AddAttribute(159, "class", "baccount__select");
                            content.AddAttribute(160, "id", "typeofwork");
                            // setType takes no arguments, so the ChangeEventArgs is ignored; the
                            // chosen value is read back through JS using the select's id.
                            content.AddAttribute<ChangeEventArgs>(161, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, setType));
                            foreach (string type in workTypes)
                            {
                                content.OpenElement(162, "option");
                                content.AddAttribute(163, "value", type);
                                content.AddContent(164, type);
                                content.CloseElement();
                            }
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(165, "div");
                            content.AddAttribute(166, "class", "baccount__body-right");

                            content.OpenElement(167, "div");
                            content.AddAttribute(168, "class", "baccount__body-item");
                            content.OpenElement(169, "div");
                            content.AddAttribute(170, "class", "baccount__body-title");
                            content.AddContent(171, CurrentLanguageHashtable["TELEPHONE"].ToString());
                            content.CloseElement();
                            content.OpenElement(172, "div");
                            content.AddAttribute(173, "class", "baccount__body-value bb");
                            content.OpenElement(174, "input");
                            content.AddAttribute(175, "type", "text");
                            content.AddAttribute(176, "class", "baccount__body-input");
                            content.AddAttribute(177, "placeholder", CurrentLanguageHashtable["ENTERTELEPHONE"].ToString());
                            // Hand-written equivalent of @bind: the value is formatted from the
                            // field, and onchange writes it back through CreateBinder. The field
                            // updates when the input's change event fires, not on every keystroke.
                            content.AddAttribute(178, "value", BindConverter.FormatValue(telephone));
                            content.AddAttribute<ChangeEventArgs>(179, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { telephone = value; }, telephone));
                            content.SetUpdatesAttributeName("value");
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(180, "div");
                            content.AddAttribute(181, "class", "baccount__body-item");
                            content.OpenElement(182, "div");
                            content.AddAttribute(183, "class", "baccount__body-title");
                            content.AddContent(184, CurrentLanguageHashtable["EMAIL"].ToString());
                            content.CloseElement();
                            content.OpenElement(185, "div");
                            content.AddAttribute(186, "class", "baccount__body-value bb");
                            content.OpenElement(187, "input");
                            content.AddAttribute(188, "type", "text");
                            content.AddAttribute(189, "class", "baccount__body-input");
                            content.AddAttribute(190, "placeholder", CurrentLanguageHashtable["ENTERYOUREMAIL"].ToString());
                            content.AddAttribute(191, "value", BindConverter.FormatValue(email));
                            content.AddAttribute<ChangeEventArgs>(192, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { email = value; }, email));
                            content.SetUpdatesAttributeName("value");
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(193, "div");
                            content.AddAttribute(194, "class", "baccount__body-item");
                            content.OpenElement(195, "div");
                            content.AddAttribute(196, "class", "baccount__body-title");
                            content.AddContent(197, CurrentLanguageHashtable["DESCRIPTION"].ToString());
                            content.CloseElement();
                            content.OpenElement(198, "div");
                            content.AddAttribute(199, "class", "baccount__body-value bb");
                            content.OpenElement(200, "textarea");
                            content.AddAttribute(201, "class", "baccount__body-input baccount__body-input--textarea textarea-effect-js case__textarea");
                            content.AddAttribute(202, "placeholder", CurrentLanguageHashtable["ADDDESCRIPTION"].ToString());
                            content.AddAttribute(203, "value", BindConverter.FormatValue(description));
                            content.AddAttribute<ChangeEventArgs>(204, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { description = value; }, description));
                            content.SetUpdatesAttributeName("value");
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(205, "div");
                            content.AddAttribute(206, "class", "baccount__body-item");
                            content.OpenElement(207, "div");
                            content.AddAttribute(208, "class", "baccount__body-title");
                            content.AddContent(209, CurrentLanguageHashtable["BUSINESS"].ToString());
                            content.CloseElement();
                            content.OpenElement(210, "div");
                            content.AddAttribute(211, "class", "baccount__body-value bb");
                            content.OpenElement(212, "input");
                            content.AddAttribute(213, "type", "text");
                            content.AddAttribute(214, "class", "baccount__body-input");
                            content.AddAttribute(215, "placeholder", CurrentLanguageHashtable["ENTERNAME"].ToString());
                            content.AddAttribute(216, "value", BindConverter.FormatValue(companyname));
                            content.AddAttribute<ChangeEventArgs>(217, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { companyname = value; }, companyname));
                            content.SetUpdatesAttributeName("value");
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            content.OpenElement(218, "div");
                            content.AddAttribute(219, "class", "baccount__body-item");
                            content.OpenElement(220, "div");
                            content.AddAttribute(221, "class", "baccount__body-title");
                            content.AddContent(222, CurrentLanguageHashtable["AMOUNT"].ToString());
                            content.CloseElement();
                            content.OpenElement(223, "div");
                            content.AddAttribute(224, "class", "baccount__body-value bb");
                            content.OpenElement(225, "input");
                            content.AddAttribute(226, "type", "text");
                            content.AddAttribute(227, "class", "baccount__body-input");
                            content.AddAttribute(228, "placeholder", CurrentLanguageHashtable["ENTERAMOUNT"].ToString());
                            content.AddAttribute(229, "value", BindConverter.FormatValue(amount));
                            // The amount binding keeps the raw text. Nothing checks it before it
                            // is sent.
                            content.AddAttribute<ChangeEventArgs>(230, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { amount = value; }, amount));
                            content.SetUpdatesAttributeName("value");
                            content.CloseElement();
                            content.CloseElement();
                            content.CloseElement();

                            // Empty filler row with a non-breaking space title, so the right
                            // column keeps its layout.
                            content.AddMarkupContent(231, "<div class=\"baccount__body-item\"><div class=\"baccount__body-value baccount__body-value--sendbtn\"><div class=\"baccount__body-title\">&nbsp;</div></div></div>");
                            content.CloseElement();
                            content.CloseElement();

                            content.CloseElement();
                        }));
                        dialog.CloseComponent();

                        // Cancel and send buttons, each wrapped in its own theme provider. The
                        // cancel button calls the same toggle as the floating button; since the
                        // dialog is open at that point, it closes it.
                        dialog.OpenComponent<MatDialogActions>(232);
                        dialog.AddAttribute(233, "Class", "search-card__btns");
                        dialog.AddAttribute(234, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MatThemeProvider>(235);
                            actions.AddAttribute(236, "Theme", baccountThemeleftBTN);
                            actions.AddAttribute(237, "ChildContent", (RenderFragment)(theme =>
                            {
                                theme.OpenComponent<MatButton>(238);
                                theme.AddAttribute(239, "Class", "baccount__body-sendBtn");
                                theme.AddAttribute(240, "Raised", false);
                                theme.AddAttribute(241, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => toggleApplication()));
                                theme.AddAttribute(242, "Type", "button");
                                // The cancel label is fixed text and does not come from the
                                // language table.
                                theme.AddAttribute(243, "Label", "Fortryd");
                                theme.CloseComponent();
                            }));
                            actions.CloseComponent();

                            actions.OpenComponent<MatThemeProvider>(244);
                            actions.AddAttribute(245, "Theme", baccountTheme);
                            actions.AddAttribute(246, "ChildContent", (RenderFragment)(theme =>
                            {
                                theme.OpenComponent<MatButton>(247);
                                theme.AddAttribute(248, "Class", "baccount__body-sendBtn");
                                theme.AddAttribute(249, "Raised", true);
                                // sendForm returns void, so this callback wraps an Action. After
                                // it returns at its first await, the component re-renders with
                                // isProcessing already true.
                                theme.AddAttribute(250, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, sendForm));
                                // Disabled while a send is in progress, so a second click cannot
                                // start another save. The label switches at the same time.
                                theme.AddAttribute(251, "Disabled", isProcessing);
                                theme.AddAttribute(252, "Type", "button");
                                theme.AddAttribute(253, "Label", isProcessing ? "Sender ansøgning" : "Send ansøgning");
                                theme.CloseComponent();
                            }));
                            actions.CloseComponent();
                        }));
                        dialog.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    // Shown once loaded when there are no transactions and the balance is not
                    // above zero. This includes users whose account was never fetched.
                    builder.OpenElement(254, "p");
                    builder.AddAttribute(255, "class", "baccount__no_baccount_text");
                    builder.AddContent(256, CurrentLanguageHashtable["NOBACCOUNTTEXT"].ToString());
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Categories are fetched for every user. The account is fetched only when the user
        /// container and its PasswordEnc are both non-null. Whatever happens in between, loaded is
        /// set at the end so the skeleton gives way.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            categoryItems = await categoryClient.GetCategoriesByTitle("BAccountApplication");
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            if (egusercontainer is not null && egusercontainer.PasswordEnc is not null)
            {
                baccountList = await tenantClient.GetTenantBAccount();
                // With no categories, workTypes stays empty and workType stays "". A later send
                // then finds no matching category; the exception lands in sendForm's catch and
                // shows the error toast.
                if (categoryItems.Any())
                {
                    foreach (CategoryItem item in categoryItems)
                    {
                        workTypes.Add(item.Title);
                    }
                    // Defaults to the first title so it matches the option the browser shows
                    // before any change event.
                    this.workType = categoryItems.First().Title;
                }


            }
            // StateHasChanged requests a render of the loaded markup, including the header row
            // with id baheaderme, before the scripts that act on that markup are called.
            loaded = true;
            this.StateHasChanged();

            // The "baheaderme" argument must match the Id given to the header list item in
            // BuildRenderTree.
            await JSRuntime.InvokeVoidAsync("stickyheader", "baheaderme");
            await JSRuntime.InvokeVoidAsync("textAreaEffect");
        }

        bool showApplication = false;
        /// <summary>
        /// Shared by the floating button and the cancel button; each call flips the dialog's open
        /// state.
        /// </summary>
        private void toggleApplication()
        {
            showApplication = !showApplication;
            this.StateHasChanged();
        }

        private async Task setType()
        {
            // Takes the first value of the list returned from JS for the select with id
            // "typeofwork". The select allows one choice, so that value becomes workType.
            List<string> result = await GetAllSelections("typeofwork");
            workType = result[0];
        }

        /// <summary>
        /// Generic helper: returns whatever list the getSelectedValues script gives for the element
        /// id.
        /// </summary>
        public async Task<List<string>> GetAllSelections(string id)
        {
            return await JSRuntime.InvokeAsync<List<String>>("getSelectedValues", id);
        }

        /// <summary>
        /// Runs as async void from the click handler, so nothing awaits it: an exception from the
        /// save or from building the application is caught here and shown as the error toast.
        /// </summary>
        private async void sendForm(MouseEventArgs e)
        {
            // Set before the first await, so the automatic re-render after the click shows the
            // button disabled while the application is built and saved.
            this.isProcessing = true;
            try
            {
                // Builds the application first; that includes a second user fetch. Only then is
                // the save called.
                BAccountApplication application = await GetBAccountApplicationAsync();
                // On true the dialog closes and a success toast follows. On false the dialog stays
                // open with the typed values still in place, and an error toast shows.
                if (await caseClient.SaveBAccountApplicationAsync(application))
                {
                    showApplication = false;
                    ShowToast(CurrentLanguageHashtable["MAINTENANCERECEIVED"].ToString(), "", MatToastType.Success);
                }
                else
                {
                    ShowToast(CurrentLanguageHashtable["ERROR"].ToString(), "", MatToastType.Danger);
                }
            }
            catch (Exception)
            {
                ShowToast(CurrentLanguageHashtable["ERROR"].ToString(), "", MatToastType.Danger);
            }
            // Reset in all outcomes, and StateHasChanged is needed because this method is not
            // awaited by the renderer after it completes.
            this.isProcessing = false;
            this.StateHasChanged();
        }

        /// <summary>
        /// Toaster.Configuration is shared by the toaster, so each call overwrites settings for the
        /// toasts that follow. With the defaults a toast is not sticky and lasts 5000. An empty
        /// _className gives "custom-mattoaster", and "warn" gives "custom-mattoaster warn".
        /// </summary>
        public void ShowToast(string message, string _className, MatToastType type, bool sticky = false, int dur = 5000)
        {
            Toaster.Configuration.RequireInteraction = sticky;
            Toaster.Configuration.VisibleStateDuration = dur;
            Toaster.Configuration.Class = !string.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster";
            Toaster.Add(message, type);
        }
        /// <summary>
        /// Builds the application from the current field values at send time. It throws when no
        /// category has the title in workType, and that exception surfaces in sendForm.
        /// </summary>
        private async Task<BAccountApplication> GetBAccountApplicationAsync()
        {


            // Fixed content-type names attached to every application sent from this page.
            ContentType contenttype = new ContentType()
            {
                SystemName = "BAccountApplication Base",
                ShortSystemName = "BAccountApplication",
                Name = "BAccountApplication"
            };

            // Category is the first category whose title equals workType, so duplicate titles
            // resolve to the earliest one in the list. CreateDateTime is the client's local time.
            BAccountApplication application = new BAccountApplication()
            {
                Amount = amount,
                Category = categoryItems.Where(c => c.Title == workType).First(),
                SupplierCompanyName = companyname,
                Text = description,
                Title = "Ansøgning om anvendelse af vedligeholdelseskonto",
                Active = true,

                CreateDateTime = DateTime.Now,
                ContentType = contenttype
            };
            // The user is fetched again, this time with true, instead of reusing the container
            // loaded during initialization.
            EgUserContainer egUserContainer = await tenantClient.GetCurrentEGUserAsync(true);
            // Tenant data from the fresh user container is added to the application first. The
            // phone and email lines run after it, so the typed values win if the helper sets those
            // properties too.
            CaseDataHelper.AddTenantDataToCase(egUserContainer, application);
            application.HomePhone = telephone;
            application.Email = email;

            return application;



        }
    }
}
