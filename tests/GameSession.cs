// Drives the game as the example host does, on a PlayerPrefs file of its own, and reads what the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameSession : IDisposable
{
    // The one way to a paid answer: a billing service that lies among the tests alone.
    private class PaidBillingService : IInAppBillingService
    {
        public void Purchase(string productId, Action<bool> onAnswer) { onAnswer(true); }
    }

    private static readonly IInAppBillingService StoreBilling = InAppBilling.Service;
    private readonly StringWriter output = new StringWriter();
    private readonly string playerPrefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    private Host host;

    public GameSession()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", playerPrefsFile);
        Engine.QuitRequested = false;
        Time.timeScale = 1;
        Screen.height = 960;
        FB.Logout();
        InAppBilling.Service = StoreBilling;
        Social.ReportedProgress.Clear();
        Debug.Lines.Clear();
        typeof(MainMenuController).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    public void Dispose()
    {
        File.Delete(playerPrefsFile);
    }

    public string Start()
    {
        host = new Host(output, false);
        host.Start();
        return Flush();
    }

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
            host.Execute(command);
        return Flush();
    }

    public string StartRun(string card = "classic-card")
    {
        Start();
        return Do("click Play", "click " + card);
    }

    private string Flush()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public bool Shows(string text) { return Engine.Controls.Any(c => c.Text == text); }

    public GUI.Control Control(string text) { return Engine.Controls.First(c => c.Text == text); }

    // The text drawn right after a label, as the stats and the run's figures are drawn in pairs.
    public string ValueAfter(string label)
    {
        var controls = Engine.Controls.ToList();
        return controls[controls.FindIndex(c => c.Text == label) + 1].Text;
    }

    public string ClickAt(Vector2 point) { return Do(string.Format("click {0} {1}", point.x, point.y)); }

    // The buy button drawn in a store row, found by the row's name label.
    public string Buy(string rowName)
    {
        Rect name = Control(rowName).Rect;
        return ClickAt(Engine.Controls.First(c => c.Kind == "Button" && c.Text == "" && Math.Abs(c.Rect.y - name.y) < 80).Center);
    }

    // 300,000 gems from the store's banner, the billing service answering paid; leaves the store open.
    public void GetGems()
    {
        InAppBilling.Service = new PaidBillingService();
        Do("click Upgrades", "click store-banner");
        InAppBilling.Service = StoreBilling;
    }

    public void PayWithPaidBilling(string command)
    {
        InAppBilling.Service = new PaidBillingService();
        Do(command);
        InAppBilling.Service = StoreBilling;
    }

    public void BuySurvivalMode()
    {
        GetGems();
        Do("swipe up", "swipe up", "swipe up", "swipe up", "swipe up");
        Buy("Survival Mode");
        Do("click Back");
    }

    // Takes the road's obstacles away; the parts that come round again bring new ones from ten seconds on.
    public static void ClearRoad()
    {
        foreach (Obstacle obstacle in Engine.FindAll<Obstacle>())
            UnityEngine.Object.Destroy(obstacle.gameObject);
    }

    public static string Header { get { return Engine.FindAll<GUIText>().Single(t => t.name == "Header").text; } }
}
