// Runs src/wwwroot/portal-appearance.js against a minimal window: localStorage,
// matchMedia and the <html> element's attributes.
const test = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');
const vm = require('node:vm');

const source = fs.readFileSync(path.join(__dirname, '../../src/wwwroot/portal-appearance.js'), 'utf8');

function load(stored = {}, dark = false) {
    const items = new Map(Object.entries(stored));
    const attributes = { lang: 'en' };
    const window = {
        localStorage: {
            getItem: key => (items.has(key) ? items.get(key) : null),
            setItem: (key, value) => items.set(key, String(value)),
            removeItem: key => items.delete(key)
        },
        matchMedia: () => ({ matches: dark, addEventListener() {} })
    };
    const document = { documentElement: { getAttribute: name => attributes[name], setAttribute: (name, value) => { attributes[name] = value; } } };
    vm.runInNewContext(source, { window, document });
    return { appearance: window.CorePortalAppearance, items, attributes };
}

test('configure applies what the configured keys hold', () => {
    const { appearance, attributes } = load({ 'acme.theme': 'dark', 'portal.density': 'spacious', 'portal.language': 'fr-FR' });
    assert.strictEqual(attributes['data-theme'], 'light');

    const state = appearance.configure({ themeStorageKey: 'acme.theme', displayTimeZoneInheritValue: 'browser' });

    assert.deepStrictEqual({ ...state }, { themePreference: 'dark', effectiveTheme: 'dark', textScale: 'default', density: 'spacious' });
    assert.deepStrictEqual({ ...attributes }, { 'data-theme': 'dark', 'data-text-scale': 'default', 'data-density': 'spacious', lang: 'fr-FR' });
    assert.strictEqual(appearance.readAll().displayTimeZone, 'browser');
});

test('set calls store normalised values and system follows the color scheme', () => {
    const { appearance, items, attributes } = load({ 'portal.textScale': 'large' }, true);

    assert.strictEqual(appearance.setThemePreference('System').effectiveTheme, 'dark');
    assert.strictEqual(appearance.setThemePreference('light').effectiveTheme, 'light');
    assert.strictEqual(appearance.setTextScale('huge').textScale, 'default');
    assert.strictEqual(appearance.setDensity(' Compact ').density, 'compact');
    appearance.setLanguage('nb-NO');
    appearance.setDisplayTimeZone('Europe/Oslo');

    assert.deepStrictEqual(Object.fromEntries(items), {
        'portal.theme': 'light', 'portal.density': 'compact', 'portal.language': 'nb-NO', 'portal.displayTimeZone': 'Europe/Oslo'
    });
    assert.strictEqual(attributes.lang, 'nb-NO');
    appearance.setLanguage('');
    assert.strictEqual(attributes.lang, 'en');
});

test('hydrateFromProfile stores the values given and readAll falls back to defaults', () => {
    const { appearance } = load({ 'portal.textScale': 'small' });
    assert.deepStrictEqual({ ...appearance.readAll() },
        { theme: 'system', textScale: 'small', density: 'standard', displayTimeZone: '', language: '' });

    const state = appearance.hydrateFromProfile({ theme: 'dark', textScale: null, density: 'comfortable', language: 'de-DE' });

    assert.deepStrictEqual({ ...state }, { themePreference: 'dark', effectiveTheme: 'dark', textScale: 'small', density: 'comfortable' });
    assert.deepStrictEqual({ ...appearance.readAll() },
        { theme: 'dark', textScale: 'small', density: 'comfortable', displayTimeZone: '', language: 'de-DE' });
});
