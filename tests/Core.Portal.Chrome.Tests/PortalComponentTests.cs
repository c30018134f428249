/*
 * Renders each portal chrome component with bUnit and checks its markup through CSS selectors.
 * Several tests render once and then call cut.Render with only some parameters. Blazor assigns
 * only the parameters it is given, so the rest keep their earlier values, and the second set of
 * assertions covers the other branch of the same component. The tests cover the auth shell, brand
 * lockup, form alert, KPI card, legal footer, metric card and overview grid. The class comes from
 * BunitContext, so Render and the test renderer are shared by every test method.
 */
using Bunit;
using Core.Portal.Chrome.Components;
using Core.Portal.Chrome.Models;

namespace Core.Portal.Chrome.Tests;

public class PortalComponentTests : BunitContext
{
    [Fact]
    public void AuthShellRendersHeroAndCardWithLogosOnlyWhenGiven()
    {
        var cut = Render<PortalAuthShell>(parameters => parameters
            .Add(shell => shell.HeroTitle, "Welcome")
            .Add(shell => shell.HeroBody, "Sign in below.")
            .Add(shell => shell.HeroLogoSrc, "/hero.svg")
            .Add(shell => shell.Class, "wide")
            .AddChildContent("<form id=\"login\"></form>"));

        // The extra Class value is appended after the fixed core-auth-shell class, joined by one
        // space.
        Assert.Equal("core-auth-shell wide", cut.Find("div").ClassName);
        Assert.Equal("Welcome", cut.Find(".core-auth-hero h1").TextContent);
        Assert.Equal("Sign in below.", cut.Find(".core-auth-hero p").TextContent);
        // No alt parameter is passed, so this expects the hero logo to fall back to the alt text
        // "Portal".
        Assert.Equal("Portal", cut.Find("img.core-auth-hero-logo").GetAttribute("alt"));
        // Only HeroLogoSrc is set here, so the card logo must stay absent until CardLogoSrc is
        // given.
        Assert.Empty(cut.FindAll("img.core-auth-card-logo"));
        Assert.NotNull(cut.Find(".core-auth-card form#login"));

        // Setting HeroLogoSrc and HeroBody to null must remove both the hero image and the
        // paragraph. HeroTitle keeps its earlier value.
        cut.Render(parameters => parameters.Add(shell => shell.HeroLogoSrc, null).Add(shell => shell.HeroBody, null).Add(shell => shell.CardLogoSrc, "/card.svg"));
        Assert.Empty(cut.FindAll("img.core-auth-hero-logo"));
        Assert.Empty(cut.FindAll(".core-auth-hero p"));
        Assert.Equal("/card.svg", cut.Find("img.core-auth-card-logo").GetAttribute("src"));
    }

    [Fact]
    public void BrandLockupRendersMonogramOrImageAndWordmark()
    {
        var cut = Render<PortalBrandLockup>(parameters => parameters
            .Add(brand => brand.Label, "acme")
            .Add(brand => brand.WordmarkSuffix, "Cloud")
            .Add(brand => brand.WordmarkSeparator, "·"));

        // With no image, the mark is a monogram made from the first letter of the label,
        // upper-cased ("acme" becomes "A").
        Assert.Equal("A", cut.Find(".portal-brand-mark").TextContent);
        // The label, separator and suffix are joined with no added spaces.
        Assert.Equal("acme·Cloud", cut.Find(".portal-brand-wordmark").TextContent);

        cut.Render(parameters => parameters
            .Add(brand => brand.MarkImageSrc, "/mark.svg")
            .Add(brand => brand.WordmarkPrefix, " Acme ")
            .Add(brand => brand.WordmarkSuffix, null));
        // Once MarkImageSrc is set, the image replaces the text monogram entirely.
        Assert.Empty(cut.FindAll(".portal-brand-mark"));
        Assert.Equal("/mark.svg", cut.Find("img.portal-brand-mark-image").GetAttribute("src"));
        // The prefix " Acme " is trimmed, and with the suffix null the wordmark is exactly "Acme",
        // with no separator.
        Assert.Equal("Acme", cut.Find(".portal-brand-wordmark").TextContent);

        cut.Render(parameters => parameters.Add(brand => brand.UseFullLogo, true));
        // UseFullLogo adds a modifier class and drops the wordmark. The mark image from the
        // previous render still applies.
        Assert.Equal("portal-brand-lockup portal-brand-lockup--full-logo", cut.Find("a").ClassName);
        Assert.Empty(cut.FindAll(".portal-brand-wordmark"));
    }

    /// <summary>
    /// Variants are trimmed and matched without regard to case, and synonyms collapse: "caution"
    /// maps to warning, "secondary" to neutral, and null to info. Only danger and warning get
    /// role="alert"; the rest get role="status".
    /// </summary>
    [Theory]
    [InlineData(" Error ", "core-alert core-alert-danger", "alert")]
    [InlineData("caution", "core-alert core-alert-warning", "alert")]
    [InlineData("success", "core-alert core-alert-success", "status")]
    [InlineData("secondary", "core-alert core-alert-neutral", "status")]
    [InlineData(null, "core-alert core-alert-info", "status")]
    public void FormAlertNormalisesVariantAndRole(string? variant, string cssClass, string role)
    {
        // The null-forgiving operator lets the null case of the theory reach the non-nullable
        // Variant parameter.
        var cut = Render<PortalFormAlert>(parameters => parameters.Add(alert => alert.Message, "Saved").Add(alert => alert.Variant, variant!));

        Assert.Equal(cssClass, cut.Find("div").ClassName);
        Assert.Equal(role, cut.Find("div").GetAttribute("role"));
    }

    [Fact]
    public void FormAlertRendersNothingForABlankMessage()
    {
        // A whitespace-only message counts as blank, so the component renders no markup at all.
        Assert.Empty(Render<PortalFormAlert>(parameters => parameters.Add(alert => alert.Message, " ")).Markup);
    }

    [Fact]
    public void KpiSummaryCardClampsProgressAndRendersMetricsAndDetails()
    {
        var cut = Render<PortalKpiSummaryCard>(parameters => parameters
            .Add(card => card.Title, "Fulfilment")
            .Add(card => card.ProgressValue, 140.4)
            .Add(card => card.DetailsHref, "/kpi")
            .Add(card => card.Metrics, new PortalKpiSummaryMetricModel[] { new("Open", "12", "today", "/open"), new("Late", "3") }));

        // 140.4 is clamped to 100 before it is formatted.
        Assert.Equal("100%", cut.Find(".portal-kpi-summary-progress-value").TextContent);
        Assert.Equal("Progress: 100 out of 100", cut.Find(".portal-kpi-summary-progress").GetAttribute("aria-label"));
        // The ring offset is 100 minus the clamped progress, so full progress gives offset 0.
        Assert.Equal("--portal-kpi-offset:0", cut.Find(".portal-kpi-summary-ring-value").GetAttribute("style"));
        Assert.Equal("/open", cut.Find("dd a").GetAttribute("href"));
        // The second metric has no link, so its value is plain text inside the dd.
        Assert.Equal("3", cut.FindAll("dd")[1].TextContent);
        Assert.Equal("today", cut.Find(".portal-kpi-summary-metric span").TextContent);
        Assert.Equal("/kpi", cut.Find("footer a").GetAttribute("href"));

        cut.Render(parameters => parameters.Add(card => card.ProgressValue, null).Add(card => card.DetailsHref, null));
        // With no progress value, the label becomes an em dash and the ring offset is 100, meaning
        // an empty ring.
        Assert.Equal("—", cut.Find(".portal-kpi-summary-progress-value").TextContent);
        Assert.Equal("--portal-kpi-offset:100", cut.Find(".portal-kpi-summary-ring-value").GetAttribute("style"));
        Assert.Empty(cut.FindAll("footer"));
        // Worked numbers for the static helpers: -5 clamps to 0 and formats as "0%", and an offset
        // for 37.5 is 100 − 37.5 = 62.5.
        Assert.Equal(("0%", "62.5"), (PortalKpiSummaryProgress.Format(-5), PortalKpiSummaryProgress.Offset(37.5)));
    }

    [Fact]
    public void LegalFooterRendersLinksThenCopyrightThenVersionWithSeparators()
    {
        var model = new PortalLegalFooterModel
        {
            Links =
            [
                new() { Text = " Terms ", Href = "/terms", OpenInNewTab = true, AriaLabel = "Terms of use" },
                new() { Text = "Privacy", Href = " " },
                new() { Text = "Cookies", Href = "/cookies" }
            ],
            CopyrightText = "© 2026 Acme",
            VersionText = " v1.2 "
        };

        var cut = Render<PortalLegalFooter>(parameters => parameters.Add(footer => footer.Model, model));

        // Privacy has a blank Href, so it is dropped. A "•" separator goes between each pair of
        // rendered items, and the link text and version are trimmed.
        Assert.Equal(["Terms", "•", "Cookies", "•", "© 2026 Acme", "•", "v1.2"],
            cut.Find("footer").Children.Select(child => child.TextContent));
        var terms = cut.Find("a[href='/terms']");
        // OpenInNewTab adds both target="_blank" and rel="noopener", and AriaLabel is passed
        // through.
        Assert.Equal(("_blank", "noopener", "Terms of use"), (terms.GetAttribute("target"), terms.GetAttribute("rel"), terms.GetAttribute("aria-label")));
        Assert.False(cut.Find("a[href='/cookies']").HasAttribute("target"));
        Assert.Empty(Render<PortalLegalFooter>(parameters => parameters.Add(footer => footer.Model, new PortalLegalFooterModel { Links = [new() { Text = "x" }] })).Markup);
    }

    [Fact]
    public void MetricCardIsAnAnchorWithHrefAndAnArticleWithout()
    {
        var cut = Render<PortalMetricCard>(parameters => parameters
            .Add(card => card.Label, "Orders")
            .Add(card => card.Value, "12")
            .Add(card => card.Href, "/orders")
            .Add(card => card.Size, "Extra Large")
            .Add(card => card.Tone, "Success")
            .Add(card => card.Icon, "box")
            .Add(card => card.InfoText, "Open orders")
            .Add(card => card.Class, "mine")
            .AddUnmatched("data-id", "m1"));

        var anchor = cut.Find("a");
        // Classes come out in a fixed order: size, then tone, then is-clickable when there is an
        // Href, then has-icon, then has-info, then the caller's Class. "Extra Large" becomes
        // "is-extra-large" and "Success" becomes "tone-success".
        Assert.Equal("portal-metric-card is-extra-large tone-success is-clickable has-icon has-info mine", anchor.ClassName);
        // The default aria-label is "Label: Value", and unmatched attributes such as data-id reach
        // the root element.
        Assert.Equal(("Orders: 12", "m1"), (anchor.GetAttribute("aria-label"), anchor.GetAttribute("data-id")));
        Assert.Equal("chevron_right", cut.Find(".portal-metric-action").TextContent);

        cut.Render(parameters => parameters.Add(card => card.Href, null).Add(card => card.AriaLabel, "Custom").Add(card => card.Icon, null)
            .Add(card => card.InfoText, null).Add(card => card.Size, " ").Add(card => card.Tone, null!).Add(card => card.Class, null));
        var article = cut.Find("article");
        // Without an Href the root becomes an article. A blank size falls back to is-default and a
        // null tone to tone-neutral.
        Assert.Equal("portal-metric-card is-default tone-neutral", article.ClassName);
        Assert.Equal("Custom", article.GetAttribute("aria-label"));
        Assert.Empty(cut.FindAll("a, .portal-metric-action"));
    }

    [Fact]
    public void OverviewGridRendersLabelledSectionWithAttributesAndContent()
    {
        var cut = Render<PortalOverviewGrid>(parameters => parameters
            .Add(grid => grid.AriaLabel, "Overview")
            .Add(grid => grid.Class, "dense")
            .AddUnmatched("data-zone", "top")
            .AddChildContent("<p>card</p>"));

        var section = cut.Find("section");
        // AriaLabel, the extra class and the unmatched data-zone attribute all land on the same
        // section element.
        Assert.Equal(("portal-overview-grid dense", "Overview", "top"),
            (section.ClassName, section.GetAttribute("aria-label"), section.GetAttribute("data-zone")));
        Assert.Equal("card", section.TextContent);
    }
}
