// Browser side of Core.Portal.Chrome's PortalAppearanceService: keeps the appearance
// preferences in localStorage and applies them to the <html> element.
(function () {
    'use strict';

    var themes = ['system', 'light', 'dark'];
    var textScales = ['small', 'default', 'large', 'xlarge'];
    var densities = ['compact', 'standard', 'comfortable', 'spacious'];
    var options = {
        themeStorageKey: 'portal.theme',
        textScaleStorageKey: 'portal.textScale',
        densityStorageKey: 'portal.density',
        displayTimeZoneStorageKey: 'portal.displayTimeZone',
        displayTimeZoneInheritValue: null,
        languageStorageKey: 'portal.language',
        defaultThemePreference: 'system'
    };
    var documentLanguage = document.documentElement.getAttribute('lang');

    function read(key) {
        try {
            return window.localStorage.getItem(key);
        } catch (e) {
            return null;
        }
    }

    function write(key, value) {
        try {
            if (value) {
                window.localStorage.setItem(key, value);
            } else {
                window.localStorage.removeItem(key);
            }
        } catch (e) {
            // Storage unavailable: the value applies to this page only.
        }
    }

    function pick(value, allowed, fallback) {
        var normalized = String(value || '').trim().toLowerCase();
        return allowed.indexOf(normalized) >= 0 ? normalized : fallback;
    }

    function prefersDark() {
        return !!(window.matchMedia && window.matchMedia('(prefers-color-scheme: dark)').matches);
    }

    function readAll() {
        return {
            theme: pick(read(options.themeStorageKey), themes, pick(options.defaultThemePreference, themes, 'system')),
            textScale: pick(read(options.textScaleStorageKey), textScales, 'default'),
            density: pick(read(options.densityStorageKey), densities, 'standard'),
            displayTimeZone: read(options.displayTimeZoneStorageKey) || options.displayTimeZoneInheritValue || '',
            language: read(options.languageStorageKey) || ''
        };
    }

    function apply() {
        var stored = readAll();
        var root = document.documentElement;
        var state = {
            themePreference: stored.theme,
            effectiveTheme: stored.theme === 'dark' || (stored.theme === 'system' && prefersDark()) ? 'dark' : 'light',
            textScale: stored.textScale,
            density: stored.density
        };
        root.setAttribute('data-theme', state.effectiveTheme);
        root.setAttribute('data-text-scale', state.textScale);
        root.setAttribute('data-density', state.density);
        if (stored.language || documentLanguage) {
            root.setAttribute('lang', stored.language || documentLanguage);
        }
        return state;
    }

    var setters = {
        theme: function (value) { write(options.themeStorageKey, pick(value, themes, '')); },
        textScale: function (value) { write(options.textScaleStorageKey, pick(value, textScales, '')); },
        density: function (value) { write(options.densityStorageKey, pick(value, densities, '')); },
        displayTimeZone: function (value) { write(options.displayTimeZoneStorageKey, String(value || '').trim()); },
        language: function (value) { write(options.languageStorageKey, String(value || '').trim()); }
    };

    function setAndApply(name) {
        return function (value) {
            setters[name](value);
            return apply();
        };
    }

    window.CorePortalAppearance = {
        configure: function (clientOptions) {
            Object.keys(options).forEach(function (key) {
                if (clientOptions && clientOptions[key] !== undefined) {
                    options[key] = clientOptions[key];
                }
            });
            return apply();
        },
        setThemePreference: setAndApply('theme'),
        setTextScale: setAndApply('textScale'),
        setDensity: setAndApply('density'),
        setLanguage: setAndApply('language'),
        setDisplayTimeZone: setAndApply('displayTimeZone'),
        hydrateFromProfile: function (profile) {
            Object.keys(setters).forEach(function (name) {
                if (profile && profile[name] !== undefined && profile[name] !== null) {
                    setters[name](profile[name]);
                }
            });
            return apply();
        },
        readAll: readAll
    };

    if (window.matchMedia) {
        window.matchMedia('(prefers-color-scheme: dark)').addEventListener('change', apply);
    }

    apply();
})();
