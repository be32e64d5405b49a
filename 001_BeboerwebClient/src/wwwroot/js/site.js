// Global functions called from the Blazor client through IJSRuntime.
// Every function tolerates a missing element and never throws on it.
(function () {
    "use strict";

    function byId(id) {
        if (id === null || id === undefined || id === "") return null;
        return document.getElementById(String(id));
    }

    // ---------- Cookies ----------
    window.blazorExtensions = {
        ReadCookie: function (name) {
            var parts = document.cookie ? document.cookie.split(";") : [];
            for (var i = 0; i < parts.length; i++) {
                var p = parts[i].replace(/^\s+/, "");
                var eq = p.indexOf("=");
                var key = eq < 0 ? p : p.substring(0, eq);
                if (key === name) {
                    var raw = eq < 0 ? "" : p.substring(eq + 1);
                    try { return decodeURIComponent(raw); } catch (e) { return raw; }
                }
            }
            return "";
        },
        WriteCookie: function (name, value, days) {
            var cookie = name + "=" + encodeURIComponent(value === null || value === undefined ? "" : String(value)) + "; path=/";
            var d = Number(days);
            if (!isNaN(d)) {
                var expires = new Date(Date.now() + d * 24 * 60 * 60 * 1000);
                cookie += "; expires=" + expires.toUTCString();
            }
            document.cookie = cookie;
            return "";
        },
        DeleteCookie: function (name) {
            document.cookie = name + "=; path=/; expires=Thu, 01 Jan 1970 00:00:00 GMT";
            return "";
        }
    };

    // ---------- Navigation ----------
    // Opens url by posting a hidden form with the given fields, so they travel in the body.
    window.navigateByPost = function (url, fields) {
        var form = document.createElement("form");
        form.method = "post";
        form.action = url;
        form.style.display = "none";
        for (var name in fields || {}) {
            var input = document.createElement("input");
            input.type = "hidden";
            input.name = name;
            input.value = fields[name] === null || fields[name] === undefined ? "" : String(fields[name]);
            form.appendChild(input);
        }
        document.body.appendChild(form);
        form.submit();
        return null;
    };

    // ---------- Local storage ----------
    window.SaveToLocalStorage = function (key, value) {
        try { localStorage.setItem(key, value); } catch (e) { console.log("SaveToLocalStorage failed", e); }
        return null;
    };
    window.GetFromLocalStorage = function (key) {
        try { return localStorage.getItem(key); } catch (e) { return null; }
    };
    window.RemoveItemFromLocalStorage = function (key) {
        try { localStorage.removeItem(key); } catch (e) { }
        return null;
    };

    // ---------- Files ----------
    function base64ToBlob(b64, type) {
        var bin = atob(b64 || "");
        var bytes = new Uint8Array(bin.length);
        for (var i = 0; i < bin.length; i++) bytes[i] = bin.charCodeAt(i);
        return new Blob([bytes], { type: type || "application/octet-stream" });
    }
    window.DownloadFile = function (b64, filename) {
        var url = URL.createObjectURL(base64ToBlob(b64));
        var a = document.createElement("a");
        a.href = url;
        a.download = filename || "download";
        a.style.display = "none";
        document.body.appendChild(a);
        a.click();
        document.body.removeChild(a);
        setTimeout(function () { URL.revokeObjectURL(url); }, 10000);
        return null;
    };
    window.OpenFileInNewWindow = function (b64, type) {
        var url = URL.createObjectURL(base64ToBlob(b64, type));
        window.open(url, "_blank");
        return null;
    };

    // ---------- Form values ----------
    window.GetValue = function (id) {
        var el = byId(id);
        return el && el.value !== undefined && el.value !== null ? String(el.value) : "";
    };
    function checkedValuesByName(name) {
        var result = [];
        var els = document.getElementsByName(name);
        for (var i = 0; i < els.length; i++) {
            var el = els[i];
            if (el.tagName === "SELECT") {
                for (var j = 0; j < el.options.length; j++) {
                    if (el.options[j].selected) result.push(el.options[j].value);
                }
            } else if (el.type === "checkbox" || el.type === "radio") {
                if (el.checked) result.push(el.value);
            } else if (el.value) {
                result.push(el.value);
            }
        }
        return result;
    }
    // Called with the id of a <select> (BAccount "typeofwork"); falls back to a name.
    window.getSelectedValues = function (idOrName) {
        var el = byId(idOrName);
        if (el && el.tagName === "SELECT") {
            var result = [];
            for (var j = 0; j < el.options.length; j++) {
                if (el.options[j].selected) result.push(el.options[j].value);
            }
            return result;
        }
        if (el && (el.type === "checkbox" || el.type === "radio")) {
            return el.checked ? [el.value] : [];
        }
        return checkedValuesByName(idOrName);
    };
    window.getSelectedValuesByName = function (name) {
        return checkedValuesByName(name);
    };
    window.getSelectedValueById = function (id) {
        var el = byId(id);
        return !!(el && el.checked);
    };

    // ---------- Function-room calendar ----------
    // The page renders <input type="text" id="functionRoomCalendar"> (bound to selectedDate1,
    // lookUp on blur). A date input with id "bookingcalendar" is added next to it and the text
    // input is hidden; a picked date is copied into the text input as dd/MM/yyyy.
    var booking = { dates: {}, maxDays: null, observer: null };

    function pad(n) { return (n < 10 ? "0" : "") + n; }
    function isoDate(d) { return d.getFullYear() + "-" + pad(d.getMonth() + 1) + "-" + pad(d.getDate()); }

    function applyBookingLimits(picker) {
        var today = new Date();
        picker.min = isoDate(today);
        if (booking.maxDays !== null && booking.maxDays > 0) {
            var max = new Date(today.getFullYear(), today.getMonth(), today.getDate() + booking.maxDays);
            picker.max = isoDate(max);
        } else {
            picker.removeAttribute("max");
        }
    }

    function attachBookingPicker() {
        var text = byId("functionRoomCalendar");
        if (!text || byId("bookingcalendar")) return;
        var picker = document.createElement("input");
        picker.type = "date";
        picker.id = "bookingcalendar";
        picker.className = "input date";
        applyBookingLimits(picker);
        picker.addEventListener("change", function () {
            picker.setCustomValidity("");
            var v = picker.value;
            if (!v) return;
            if (booking.dates[v]) {
                picker.value = "";
                picker.setCustomValidity("Datoen er optaget / The date is booked");
                picker.reportValidity();
                return;
            }
            if ((picker.min && v < picker.min) || (picker.max && v > picker.max)) {
                picker.setCustomValidity("Datoen kan ikke bookes / The date cannot be booked");
                picker.reportValidity();
                return;
            }
            var t = byId("functionRoomCalendar");
            if (t) {
                t.value = window.getBookingValue();
                t.dispatchEvent(new Event("change", { bubbles: true }));
                t.dispatchEvent(new FocusEvent("blur"));
            }
        });
        text.style.display = "none";
        text.parentNode.appendChild(picker);
    }

    // dates: the JSON of List<DateTime>, e.g. "2024-05-01T00:00:00"; maxDays: int or null.
    window.initBookingCalendar = function (dates, maxDays) {
        booking.dates = {};
        if (dates && dates.length) {
            for (var i = 0; i < dates.length; i++) {
                if (dates[i]) booking.dates[String(dates[i]).substring(0, 10)] = true;
            }
        }
        var m = parseInt(maxDays, 10);
        booking.maxDays = isNaN(m) ? null : m;
        var existing = byId("bookingcalendar");
        if (existing) applyBookingLimits(existing);
        attachBookingPicker();
        // The booking form is rendered later or again (after a cancel): attach whenever it appears.
        if (!booking.observer && window.MutationObserver) {
            booking.observer = new MutationObserver(attachBookingPicker);
            booking.observer.observe(document.body, { childList: true, subtree: true });
        }
        return "ok";
    };

    // Returns the picked date as dd/MM/yyyy, or "" when none.
    window.getBookingValue = function () {
        var picker = byId("bookingcalendar");
        if (picker && /^\d{4}-\d{2}-\d{2}$/.test(picker.value)) {
            var p = picker.value.split("-");
            return p[2] + "/" + p[1] + "/" + p[0];
        }
        var text = byId("functionRoomCalendar");
        if (text && /^\d{1,2}\/\d{1,2}\/\d{4}$/.test(text.value)) return text.value;
        return "";
    };

    // ---------- Tenancy map (stand-in: a clickable list) ----------
    window.GLOBAL = window.GLOBAL || {};
    window.GLOBAL.SetDotnetReference = function (ref) {
        window.GLOBAL.DotNetReference = ref;
    };
    var mapElementId = "google-maps-search";

    window.initializeGoogleMaps = function (elementId, center) {
        // center ({lat, lng}) is not used: there is no map service, only a list.
        if (elementId) mapElementId = elementId;
        return null;
    };

    window.createMarkers = function (tenancies) {
        var el = byId(mapElementId);
        if (!el) return null;
        el.textContent = "";
        var ul = document.createElement("ul");
        ul.className = "map-list";
        (tenancies || []).forEach(function (t) {
            if (!t) return;
            var address = t.address || t.Address || "";
            var zipCity = t.zipCity || t.ZipCity || "";
            var li = document.createElement("li");
            var btn = document.createElement("button");
            btn.type = "button";
            btn.textContent = address + (zipCity ? ", " + zipCity : "");
            btn.addEventListener("click", function () {
                var ref = window.GLOBAL.DotNetReference;
                if (ref) ref.invokeMethodAsync("HandleClick", t);
            });
            li.appendChild(btn);
            ul.appendChild(li);
        });
        el.appendChild(ul);
        return null;
    };

    // ---------- Telemetry (stand-in: console) ----------
    window.appInsights = window.appInsights || {};
    if (!window.appInsights.setAuthenticatedUserContext) {
        window.appInsights.setAuthenticatedUserContext = function (user) {
            console.log("appInsights.setAuthenticatedUserContext", user);
        };
    }
    if (!window.appInsights.clearAuthenticatedUserContext) {
        window.appInsights.clearAuthenticatedUserContext = function () {
            console.log("appInsights.clearAuthenticatedUserContext");
        };
    }
    window.logPageView = function () {
        console.log("logPageView", Array.prototype.slice.call(arguments), location.pathname);
    };
    window.logEvent = function () {
        console.log("logEvent", Array.prototype.slice.call(arguments));
    };

    // ---------- Layout ----------
    function header() {
        return byId("header") || document.querySelector("header");
    }
    window.stickyheader = function (id) {
        var el = byId(id);
        if (!el) return;
        el.style.position = "sticky";
        el.style.top = "0";
        el.style.zIndex = "2";
        el.style.background = "#fff";
    };
    window.toggleHeader = function () {
        var h = header();
        if (h) h.classList.toggle("header-hidden");
    };
    window.disableHeader = function () {
        var h = header();
        if (h) h.classList.add("header-disabled");
    };
    window.activateHeader = function () {
        var h = header();
        if (h) h.classList.remove("header-disabled");
    };
    window.animateNumber = function (id, n) {
        var el = byId(id);
        if (el) el.textContent = n === null || n === undefined ? "0" : String(n);
    };
    window.BlazorScrollToId = function (id, smooth) {
        var el = byId(id);
        if (el) el.scrollIntoView({ behavior: smooth ? "smooth" : "auto", block: "start" });
    };
    window.togglecard = function (id) {
        var el = byId(id);
        if (el) el.classList.toggle("open");
    };

    // Sliders: the prev/next buttons scroll the nearest .swiper-wrapper by one view.
    function setupSliders() {
        var buttons = document.querySelectorAll(".swiper-button-prev, .swiper-button-next");
        for (var i = 0; i < buttons.length; i++) {
            var btn = buttons[i];
            if (btn.getAttribute("data-slider")) continue;
            btn.setAttribute("data-slider", "1");
            btn.addEventListener("click", function (e) {
                var b = e.currentTarget;
                var wrapper = b.parentElement ? b.parentElement.querySelector(".swiper-wrapper") : null;
                if (!wrapper) return;
                var step = wrapper.clientWidth || 300;
                wrapper.scrollBy({ left: b.classList.contains("swiper-button-prev") ? -step : step, behavior: "smooth" });
            });
        }
    }
    window.slidercarousel = setupSliders;
    window.functionRoomSlider = setupSliders;

    // Text areas grow with their content.
    function growTextArea(t) {
        t.style.height = "auto";
        t.style.height = t.scrollHeight + "px";
    }
    var textAreaListening = false;
    window.textAreaEffect = function () {
        var areas = document.querySelectorAll("textarea");
        for (var i = 0; i < areas.length; i++) growTextArea(areas[i]);
        if (!textAreaListening) {
            textAreaListening = true;
            document.addEventListener("input", function (e) {
                if (e.target && e.target.tagName === "TEXTAREA") growTextArea(e.target);
            });
        }
    };

    // Form setup: fields with a value get the class "filled".
    function markFilled(el) {
        if (el.type === "checkbox" || el.type === "radio") return;
        if (el.value) el.classList.add("filled"); else el.classList.remove("filled");
    }
    var formsListening = false;
    function setupForms() {
        var fields = document.querySelectorAll("input, textarea, select");
        for (var i = 0; i < fields.length; i++) markFilled(fields[i]);
        if (!formsListening) {
            formsListening = true;
            document.addEventListener("input", function (e) {
                var t = e.target;
                if (t && (t.tagName === "INPUT" || t.tagName === "TEXTAREA" || t.tagName === "SELECT")) markFilled(t);
            });
        }
    }
    window.inputforms = setupForms;
    window.firsttimeform = setupForms;
    window.consentforms = setupForms;
    window.profileforms = setupForms;
    window.createcaseforms = setupForms;
})();
