/*
 * Test harness: each test gets a fresh PlayerPrefs file (a fresh device) and a fresh server
 * stand-in on the address the app's settings name, and plays the scene as the example builds it.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    protected static readonly string ServerUrl = new Uri(ServerSettings.Load().api).GetLeftPart(UriPartial.Authority);
    protected WebApplication Server;
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected AppTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        Engine.Reset();
        StartServer();
    }

    public void Dispose()
    {
        Engine.Reset();
        StopServer();
        File.Delete(PrefsFile);
        File.Delete(PrefsFile + ".data.json");
    }

    /// <summary>A copy of the server's seed data with one text replaced, for StartServer.</summary>
    protected string DataWith(string from, string to)
    {
        var file = PrefsFile + ".data.json";
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace(from, to));
        return file;
    }

    protected void StartServer(string dataFile = null)
    {
        Server = EventServerApp.Create(ServerUrl, dataFile);
        Task.Run(() => Server.StartAsync()).GetAwaiter().GetResult();
    }

    protected void StopServer()
    {
        if (Server == null)
            return;
        // Off the main thread: its SynchronizationContext runs only inside Engine.Tick.
        Task.Run(() => Server.StopAsync()).GetAwaiter().GetResult();
        ((IDisposable)Server).Dispose();
        Server = null;
    }

    /// <summary>Starts the app (again): the scene as Unity loads it, on the current PlayerPrefs file.</summary>
    protected static void StartApp()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Wait(1);
    }

    /// <summary>Points the app at another device's PlayerPrefs file.</summary>
    protected static void UseDevice(string prefsFile)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
    }

    protected static UIController UI => UIController.Instance;

    protected static string PageName => UI.CurrentPage.name;

    /// <summary>The popup's message while it is shown, else null.</summary>
    protected static string PopupText => Scene.IsShown(UI.popup) ? UI.popup.GetComponentInChildren<Text>().text : null;

    protected static bool WaitFor(Func<bool> condition, float seconds = 30)
    {
        return Engine.WaitUntil(condition, seconds);
    }

    protected static void Tap(string path)
    {
        // A user taps once the button is on screen: a page may still be fading in.
        Assert.True(WaitFor(() => Scene.TapButton(path)), "no button to tap at " + path);
        Engine.Wait(0.3f);
    }

    protected static void Confirm()
    {
        Assert.True(WaitFor(() => PopupText != null), "no popup");
        var path = Scene.Find("Canvas/Popup/Single").activeSelf ? "Canvas/Popup/Single/ConfirmButton" : "Canvas/Popup/Multiple/ConfirmButton";
        Tap(path);
    }

    protected static Text TextAt(string path)
    {
        return Scene.Find(path).GetComponent<Text>();
    }

    /// <summary>The name of the sprite the image at path shows.</summary>
    protected static string Sprite(string path) => Scene.Find(path).GetComponent<Image>().sprite.name;

    /// <summary>Types the EXE ID and password and taps the login button.</summary>
    protected static void LogIn(string exeId, string password)
    {
        Scene.TypeText("Canvas/UILoginPage/Username", exeId);
        Scene.TypeText("Canvas/UILoginPage/Password", password);
        Tap("Canvas/UILoginPage/LoginButton");
    }

    protected static void SignIn(string exeId = "1001", string password = "pass1001")
    {
        Assert.True(WaitFor(() => PageName == "UILoginPage" && !Scene.IsShown(UI.popup)));
        LogIn(exeId, password);
        Assert.True(WaitFor(() => PageName == "UIHomePage" && Credential.BOOTHLIST.Count > 0), "home not reached");
    }

    /// <summary>The operator's requests to the server stand-in (draw, end round).</summary>
    protected static string Operator(string path)
    {
        using var client = new HttpClient();
        var response = client.PostAsync(ServerUrl + path, null).GetAwaiter().GetResult();
        return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
    }

    /// <summary>Captures what the app prints on the screen (OpenURL, vibrate) while action runs.</summary>
    protected static string Printed(Action action, string until = null)
    {
        var original = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
            if (until != null) WaitFor(() => writer.ToString().Contains(until));
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }
}
