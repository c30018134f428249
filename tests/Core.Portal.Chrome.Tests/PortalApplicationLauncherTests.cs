/*
 * bUnit tests that render PortalApplicationLauncher against three applications and drive it
 * through clicks and key presses, checking the dialog markup, link targets and where focus goes.
 * Focus is observed through bUnit's JSInterop: each FocusAsync call is recorded, and its element
 * reference id is compared with the blazor:elementReference attribute bUnit renders on the
 * element, so the tests need no browser.
 */
using Bunit;
using Core.Portal.Chrome.Components;
using Core.Portal.Chrome.Models;
using Microsoft.AspNetCore.Components;

namespace Core.Portal.Chrome.Tests;

public class PortalApplicationLauncherTests : BunitContext
{
    /// <summary>
    /// crm has a long label and no mark text, billing has a wordmark with a padded suffix, and docs
    /// is external with a fixed mark D; the tests below rely on these differences.
    /// </summary>
    private static readonly PortalShellApplicationModel[] Applications =
    [
        new() { Id = "crm", Label = "Customer Relations Manager", Href = "/crm", GroupLabel = "Sales" },
        new() { Id = "billing", Label = "Billing", Href = "/billing", GroupLabel = "Sales", WordmarkPrefix = "Bill", WordmarkSeparator = "-", WordmarkSuffix = " ing " },
        new() { Id = "docs", Label = "Docs", Href = "https://docs.example.test", GroupLabel = "Knowledge", MarkText = "D" }
    ];

    /// <summary>
    /// crm is current unless a test says otherwise, and with no brand given no footer renders.
    /// </summary>
    private IRenderedComponent<PortalApplicationLauncher> RenderLauncher(
        IReadOnlyList<PortalShellApplicationModel> applications, string? current = "crm", PortalShellBrandModel? brand = null) =>
        Render<PortalApplicationLauncher>(parameters => parameters
            .Add(launcher => launcher.Applications, applications)
            .Add(launcher => launcher.CurrentApplicationId, current)
            .Add(launcher => launcher.ParentBrand, brand));

    [Fact]
    public void TriggerOpensGroupedSwitcherWithCurrentMarkedAndFocusesFirstSwitchable()
    {
        // The dialog section is absent until the trigger is clicked.
        var cut = RenderLauncher(Applications, brand: new() { Label = "Acme", Href = "/apps" });
        Assert.Empty(cut.FindAll("section"));

        cut.Find("button.portal-application-launcher-trigger").Click();

        Assert.Equal("true", cut.Find("button.portal-application-launcher-trigger").GetAttribute("aria-expanded"));
        // Groups render as h3 headings in first-seen order.
        Assert.Equal(["Sales", "Knowledge"], cut.FindAll("h3").Select(heading => heading.TextContent));
        // The current application is marked aria-current=page and has no link; with no MarkText
        // its mark is expected to be CR, the first two word initials of its label.
        var current = cut.Find("[aria-current=page]");
        Assert.Equal("crm", current.GetAttribute("data-application-id"));
        Assert.Empty(current.QuerySelectorAll("a"));
        Assert.Equal("CR", current.QuerySelector(".portal-application-launcher-mark")!.TextContent);
        Assert.Contains("check", current.TextContent);
        // Only the two other applications get main links, and each also gets a new-window link
        // opening in target _blank.
        Assert.Equal(["/billing", "https://docs.example.test"],
            cut.FindAll("a.portal-application-launcher-main-link").Select(link => link.GetAttribute("href")));
        Assert.Equal(2, cut.FindAll("a.portal-application-new-window[target=_blank]").Count);
        Assert.Equal("Bill", cut.Find(".portal-application-wordmark-prefix").TextContent);
        // The separator and the trimmed suffix render together: - and ' ing ' give -ing.
        Assert.Equal("-ing", cut.Find(".portal-application-wordmark-suffix").TextContent);
        // With a brand href, the footer links there with the brand label in its text.
        Assert.Contains("View all Acme applications", cut.Find("footer a[href='/apps']").TextContent);

        // Opening focuses the first main link: the focused reference id equals that link's
        // rendered reference attribute.
        var focus = JSInterop.VerifyFocusAsyncInvoke();
        Assert.Equal(
            cut.Find("a.portal-application-launcher-main-link").GetAttribute("blazor:elementReference"),
            ((ElementReference)focus.Arguments[0]!).Id);
    }

    [Fact]
    public void OpeningFocusesTheFirstSwitchableApplicationInGroupOrder()
    {
        // Input order crm, docs, billing still puts Sales first, so billing, not docs, is the
        // first switchable link and gets focus.
        var cut = RenderLauncher([Applications[0], Applications[2], Applications[1]]);
        cut.Find("button.portal-application-launcher-trigger").Click();

        var first = cut.Find("a.portal-application-launcher-main-link");
        Assert.Equal("/billing", first.GetAttribute("href"));
        Assert.Equal(first.GetAttribute("blazor:elementReference"), ((ElementReference)JSInterop.VerifyFocusAsyncInvoke().Arguments[0]!).Id);
    }

    [Fact]
    public void EscapeBackdropAndCloseButtonCloseAndReturnFocusToTrigger()
    {
        var cut = RenderLauncher(Applications);
        // Three ways to close, each run through the same open-and-close cycle.
        var closers = new Action[]
        {
            () => cut.Find("section.portal-application-launcher").KeyDown("Escape"),
            () => cut.Find("button.portal-application-launcher-backdrop").Click(),
            () => cut.Find("button.portal-application-launcher-close").Click()
        };

        foreach (var close in closers)
        {
            cut.Find("button.portal-application-launcher-trigger").Click();
            // Enter on the dialog must not close it; only Escape does.
            cut.Find("section.portal-application-launcher").KeyDown("Enter");
            Assert.NotEmpty(cut.FindAll("section.portal-application-launcher"));
            close();
            Assert.Empty(cut.FindAll("section.portal-application-launcher"));
        }

        // Six focus calls: each open focuses the first link (even indexes) and each close returns
        // focus to the trigger (odd indexes), so all odd ones are the same element and differ from
        // the opening ones.
        var focused = JSInterop.VerifyFocusAsyncInvoke(6).Select(call => ((ElementReference)call.Arguments[0]!).Id).ToArray();
        Assert.Single(new[] { focused[1], focused[3], focused[5] }.Distinct());
        Assert.DoesNotContain(focused[1], new[] { focused[0], focused[2], focused[4] });
        // Without a ParentBrand no footer renders.
        Assert.Empty(cut.FindAll("footer"));
    }

    [Fact]
    public void FollowingALinkClosesWithoutRestoringFocus()
    {
        // A blank brand href hides the footer as well.
        var cut = RenderLauncher(Applications, brand: new() { Label = "Acme", Href = " " });
        cut.Find("button.portal-application-launcher-trigger").Click();
        Assert.Empty(cut.FindAll("footer"));

        // Following a link closes the dialog, and the only focus call is the one from opening, so
        // focus does not return to the trigger.
        cut.Find("a.portal-application-new-window").Click();

        Assert.Empty(cut.FindAll("section.portal-application-launcher"));
        Assert.Single(JSInterop.VerifyFocusAsyncInvoke(1));
    }

    [Fact]
    public void LauncherIsHiddenWithoutTwoLaunchableApplicationsAndACurrentOne()
    {
        // Nothing renders without a current id, with an id that is not among the applications, or
        // when the javascript: href is dropped and only one launchable application remains.
        Assert.Empty(RenderLauncher(Applications, current: null).Markup);
        Assert.Empty(RenderLauncher(Applications, current: "missing").Markup);
        Assert.Empty(RenderLauncher([Applications[0], new() { Id = "bad", Label = "Bad", Href = "javascript:x" }]).Markup);
    }
}
