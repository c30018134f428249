/*
 * Checks rules that need no rendering: the overlay event, the shell overlay booleans, display
 * names built from claims, the login query helpers, and the text that admin and public-auth models
 * derive from their properties. Each test builds plain model instances or claims principals and
 * asserts on their computed properties or static helpers. No test depends on another.
 */
using System.Security.Claims;
using Core.Portal.Chrome.Models;
using Core.Portal.Chrome.PublicAuth;
using Core.Portal.Chrome.Services;
using Core.Portal.Chrome.Shell;

namespace Core.Portal.Chrome.Tests;

public class PortalRulesTests
{
    /// <summary>
    /// Passing an authentication type of "test" makes the identity authenticated. Each tuple
    /// becomes one claim.
    /// </summary>
    private static ClaimsPrincipal User(params (string Type, string Value)[] claims) =>
        new(new ClaimsIdentity(claims.Select(claim => new Claim(claim.Type, claim.Value)), "test"));

    [Fact]
    public void OverlayCoordinatorRaisesAgentOpened()
    {
        var coordinator = new PortalOverlayCoordinator();
        var raised = 0;
        coordinator.AgentOpened += () => raised++;

        coordinator.NotifyAgentOpened();

        Assert.Equal(1, raised);
    }

    [Fact]
    public void OverlayStateCollapsesAndShowsBackdropOnlyForOverlayViewports()
    {
        // In these cases, either argument being true is enough to collapse the sidebar.
        Assert.True(PortalShellOverlayState.ShouldCollapseSidebarAfterNavigation(false, true));
        Assert.True(PortalShellOverlayState.ShouldCollapseSidebarAfterNavigation(true, false));
        Assert.False(PortalShellOverlayState.ShouldCollapseSidebarAfterNavigation(false, false));
        // A true first argument alone shows the backdrop. With it false, the backdrop shows only
        // when the second is true and the third is false.
        Assert.True(PortalShellOverlayState.IsNavigationBackdropVisible(true, false, true));
        Assert.True(PortalShellOverlayState.IsNavigationBackdropVisible(false, true, false));
        Assert.False(PortalShellOverlayState.IsNavigationBackdropVisible(false, true, true));
        Assert.False(PortalShellOverlayState.IsNavigationBackdropVisible(false, false, false));
    }

    [Fact]
    public void DisplayNameJoinsGivenAndFamilyElseTakesAReadableDirectName()
    {
        // The given name is trimmed and joined with family_name. The long ClaimTypes form and the
        // short claim names are both accepted, and this pair wins over "name".
        Assert.Equal("Ada Lovelace", PortalUserDisplayName.Resolve(User((ClaimTypes.GivenName, " Ada "), ("family_name", "Lovelace"), ("name", "Countess"))));
        Assert.Equal("Ada", PortalUserDisplayName.Resolve(User(("given_name", "Ada"))));
        // Email addresses, a GUID and the "usr_42" handle are all passed over, so the resolver
        // falls through to preferred_username.
        Assert.Equal("Countess", PortalUserDisplayName.Resolve(User(
            ("given_name", "ada@example.test"), ("name", "ada@example.test"), (ClaimTypes.Name, Guid.NewGuid().ToString()),
            ("display_name", "usr_42"), ("preferred_username", "Countess"))));
        // Handle-like values such as "user_1" and "SUB_2", together with the email claim, yield no
        // name, so the result is null.
        Assert.Null(PortalUserDisplayName.Resolve(User(("name", "user_1"), ("display_name", "SUB_2"), ("email", "a@b.c"))));
    }

    [Fact]
    public void PublicAuthQueryResolvesEmailAndBuildsThePasswordStepPath()
    {
        // A blank first value falls back to the second, which is trimmed. Both null gives an empty
        // string.
        Assert.Equal("ada@example.test", PortalPublicAuthQuery.ResolveEmailAddress(" ", " ada@example.test "));
        Assert.Equal("first@example.test", PortalPublicAuthQuery.ResolveEmailAddress("first@example.test", "legacy"));
        Assert.Equal(string.Empty, PortalPublicAuthQuery.ResolveEmailAddress(null, null));
        // With no base path the helper uses "/login", trims the email and encodes the default
        // return URL "/" as "%2F". For "EN-us" the expected path has no lang parameter.
        Assert.Equal("/login?step=password&emailAddress=a@b.c&returnUrl=%2F",
            PortalPublicAuthQuery.BuildPasswordStepPath(null, " a@b.c ", null, "EN-us"));
        // An existing query string is kept and the new parameters are appended with "&". The
        // language " fr-FR " is trimmed before it is added.
        Assert.Equal("/signin?x=1&step=password&emailAddress=a@b.c&returnUrl=%2Fhome&lang=fr-FR",
            PortalPublicAuthQuery.BuildPasswordStepPath("/signin?x=1", "a@b.c", "/home", " fr-FR "));
    }

    [Fact]
    public void AuthAdminPanelTextsFollowTheAccountState()
    {
        // This account has linked providers but no local password and no email address, so it can
        // neither receive a reset email nor manage providers.
        var external = new UserAuthAdminPanelModel { AccountLabel = "member", IsAppleLinked = true, IsGoogleLinked = true };
        Assert.Equal("External/social only", external.AuthModeDisplay);
        Assert.Equal("Google, Apple", external.LinkedProvidersDisplay);
        Assert.StartsWith("This member already uses external sign-in.", external.ActionGuidance);
        Assert.Equal("No active reset email", external.PendingResetSummary);
        Assert.Equal("An active password reset email is already out for this member.", external.SupportNote);
        Assert.False(external.CanReceivePasswordResetEmail);
        Assert.False(external.CanManageExternalProviders);

        // This is the one case here that sets both an email and a LinkProviderActionPath, and it
        // is the one where both Can* flags are true.
        var local = new UserAuthAdminPanelModel { HasLocalPassword = true, EmailAddress = "a@b.c", HasPendingPasswordReset = true, LinkProviderActionPath = "/link" };
        Assert.Equal("Password enabled", local.AuthModeDisplay);
        Assert.Equal("Password", local.LinkedProvidersDisplay);
        Assert.Equal("This customer account already has local password capability, so the admin action sends a reset link only.", local.ActionGuidance);
        Assert.Equal("Active password reset email", local.PendingResetSummary);
        Assert.True(local.CanReceivePasswordResetEmail);
        Assert.True(local.CanManageExternalProviders);
        Assert.False(local.HasAnyLinkedExternalProvider);

        // A link-recovery reset names the provider in both the summary and the support note.
        var recovery = new UserAuthAdminPanelModel { HasPendingPasswordReset = true, PendingResetIsLinkRecovery = true, PendingResetProviderDisplayName = "Google" };
        Assert.Equal("None linked", recovery.LinkedProvidersDisplay);
        Assert.Equal("Active reset + link Google", recovery.PendingResetSummary);
        Assert.Equal("An active reset email is out to finish linking Google for this customer account.", recovery.SupportNote);
        Assert.Contains("no email address on file", recovery.ActionGuidance);
        // With an email but no password and no providers, the guidance asks the admin to choose an
        // action.
        Assert.StartsWith("Choose whether", new UserAuthAdminPanelModel { EmailAddress = "a@b.c" }.ActionGuidance);
    }

    [Fact]
    public void PublicAuthAndLegalModelsDeriveTheirValues()
    {
        var preferences = new PortalPublicAuthPreferencesModel { SelectedLanguageCode = "fr-FR" };
        Assert.True(preferences.HasPreferences);
        // Language codes are compared without regard to case. A default option with no code is
        // never selected.
        Assert.True(preferences.IsSelected(new() { Code = "FR-fr" }));
        Assert.False(preferences.IsSelected(new()));
        Assert.False(new PortalPublicAuthPreferencesModel
        {
            ShowThemeToggle = false, ShowLanguageSelector = false, ShowTextScaleSelector = false, ShowDensitySelector = false
        }.HasPreferences);
        // The density selector alone keeps HasPreferences true. It turns false only when all four
        // Show flags are off.
        Assert.True(new PortalPublicAuthPreferencesModel { ShowThemeToggle = false, ShowLanguageSelector = false, ShowTextScaleSelector = false }.HasPreferences);

        var shell = new PortalPublicAuthShellModel { ProductName = " orbit ", AdditionalShellClass = "dark" };
        // The initial is the upper-cased first letter of the trimmed product name.
        // EffectiveWordmarkPrefix returns ProductName untrimmed, and the logo alt defaults to
        // empty.
        Assert.Equal(("portal-public-shell dark", "O", " orbit ", ""), (shell.ShellCssClass, shell.EffectiveProductInitial, shell.EffectiveWordmarkPrefix, shell.EffectiveWordmarkLogoAlt));
        var named = new PortalPublicAuthShellModel { ProductInitial = " Q ", WordmarkPrefix = " Quill ", WordmarkLogoAlt = "Quill logo", ProductName = " " };
        // Explicit values are trimmed. With no AdditionalShellClass, only the base class remains.
        Assert.Equal(("portal-public-shell", "Q", "Quill", "Quill logo"), (named.ShellCssClass, named.EffectiveProductInitial, named.EffectiveWordmarkPrefix, named.EffectiveWordmarkLogoAlt));
        // A blank product name falls back to the initial "P".
        Assert.Equal("P", new PortalPublicAuthShellModel { ProductName = " " }.EffectiveProductInitial);

        Assert.Equal("Portal", new PortalShellBrandModel().EffectiveWordmarkPrefix);
        Assert.Equal("Acme", new PortalShellBrandModel { WordmarkPrefix = " Acme " }.EffectiveWordmarkPrefix);

        // Evidence needs Accepted plus both versions non-blank. Failing any one of the three gives
        // false.
        Assert.True(new PortalLegalAcceptanceModel { Accepted = true, TermsVersion = "3", PrivacyPolicyVersion = "2" }.HasRequiredVersionEvidence);
        Assert.False(new PortalLegalAcceptanceModel { Accepted = true, TermsVersion = "3", PrivacyPolicyVersion = " " }.HasRequiredVersionEvidence);
        Assert.False(new PortalLegalAcceptanceModel { TermsVersion = "3", PrivacyPolicyVersion = "2" }.HasRequiredVersionEvidence);
    }
}
