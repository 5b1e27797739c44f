/*
 * Page flow: a page fading or sliding in and out over frames, and a popup's actions, through the
 * app's own page code on the engine stand-in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PageFlowTests : IDisposable
{
    public PageFlowTests()
    {
        // Each test starts from a freshly reset engine and ends with another reset, so no objects
        // or time carry over between tests.
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Builds a child page under parent with a CanvasGroup set to the given starting alpha, added
    /// before the page component itself.
    /// </summary>
    static T NewPage<T>(GameObject parent, string name, float alpha) where T : Page
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<CanvasGroup>().alpha = alpha;
        return go.AddComponent<T>();
    }

    static float Alpha(Page page)
    {
        return page.GetComponent<CanvasGroup>().alpha;
    }

    [Fact]
    public void SwitchingPagesFadesTheFirstOutAndTheSecondInOverFrames()
    {
        var canvas = new GameObject("Canvas");
        var controller = canvas.AddComponent<PageController>();
        var first = NewPage<Page>(canvas, "First", 1);
        var second = NewPage<Page>(canvas, "Second", 0);
        // One short frame runs before the current page is set or the switch is made.
        Engine.Tick(0.02f);
        controller.CurrentPage = first;

        controller.SwitchPage(second);
        Engine.Tick(0.05f);

        // After 0.05 s both pages are mid-fade: one is going out, the other coming in.
        Assert.InRange(Alpha(first), 0.1f, 0.9f);
        Assert.InRange(Alpha(second), 0.1f, 0.9f);
        Engine.Wait(0.5f);
        Assert.Equal(0f, Alpha(first));
        Assert.Equal(1f, Alpha(second));
        // Once the fade ends, only the new page takes raycasts and becomes the controller's
        // current page.
        Assert.True(second.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(first.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Same(second, controller.CurrentPage);
    }

    [Fact]
    public void ClosingASlidePageSlidesItOutAndThenHidesIt()
    {
        var canvas = new GameObject("Canvas");
        var page = NewPage<Page>(canvas, "Page", 0);
        // Sets the private style field to Slide, so Open and Close move the page instead of only
        // fading it.
        Scene.Set(page, "style", Style.Slide);
        var rect = page.GetComponent<RectTransform>();
        Engine.Tick(0.02f);
        page.Open();
        Engine.Wait(1);
        Assert.Equal(0f, rect.anchoredPosition.x);

        page.Close();
        Engine.Wait(0.25f);
        // Mid-close the page has moved part of the way toward x = 100 but is still fully opaque;
        // it is hidden only after the slide ends.
        Assert.InRange(rect.anchoredPosition.x, 1f, 99f);
        Assert.Equal(1f, Alpha(page));
        Engine.Wait(1);
        Assert.Equal(100f, rect.anchoredPosition.x);
        Assert.Equal(0f, Alpha(page));
    }

    [Fact]
    public void PopupRunsEachActionOnceAfterClosing()
    {
        var canvas = new GameObject("Canvas");
        var popup = NewPage<Popup>(canvas, "Popup", 0);
        var title = new GameObject("Title").AddComponent<Text>();
        var single = new GameObject("Single");
        var multiple = new GameObject("Multiple");
        Scene.Set(popup, "title", title);
        Scene.Set(popup, "single", single);
        Scene.Set(popup, "multiple", multiple);
        Engine.Tick(0.02f);
        int calls = 0;

        popup.Alert(PopupStatus.Single, "message", () => calls++);
        Engine.Wait(0.3f);
        Assert.Equal(1f, Alpha(popup));
        Assert.Equal("message", title.text);
        Assert.True(single.activeSelf);
        Assert.False(multiple.activeSelf);

        // The second confirm must not run the action again: calls stays at 1.
        popup.OnClickConfirmButton();
        popup.OnClickConfirmButton();
        Engine.Wait(0.3f);
        Assert.Equal(1, calls);
        Assert.Equal(0f, Alpha(popup));

        // An alert that an action opens stays open with its own actions; cancel runs its action.
        popup.Alert(PopupStatus.Single, "first", () => popup.AlertOKCancelAction("second", () => calls += 10, () => calls += 100));
        popup.OnClickConfirmButton();
        Engine.Wait(0.3f);
        Assert.Equal("second", title.text);
        Assert.Equal(1f, Alpha(popup));
        popup.OnClickCancelButton();
        Engine.Wait(0.3f);
        // 101 is 1 from the first alert plus 100 from cancel; the OK action, worth 10, never ran.
        Assert.Equal(101, calls);
        Assert.Equal(0f, Alpha(popup));
        popup.Alert(PopupStatus.Multiple, "third");
        // A Multiple alert opened with no actions can be cancelled without running anything.
        popup.OnClickCancelButton();
        Assert.Equal(101, calls);
    }
}
