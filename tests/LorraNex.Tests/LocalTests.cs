/*
 * Exercises the client's own panels and devices rather than a server-run match. It does this by
 * typing clicks and key presses into ClientHost and polling screens with ShowUntil. Conditions are
 * built with the local Shows helper or with regular expressions. The serial test also starts a
 * server and two helper processes whose output it reads. Assertions after each ShowUntil repeat
 * its condition piece by piece, because ShowUntil returns the last screen even when time runs out.
 * That makes a timeout report which piece was missing.
 */
extern alias server;
using System.Diagnostics;
using Xunit;

namespace LorraNex.Tests;

/// <summary>The client's own panels and devices: debug, settings, toggles, serial link, video, helpers.</summary>
[Collection("client")]
public class LocalTests
{
    /// <summary>
    /// Builds a condition that is true when every text is in the screen. With no texts, All gives
    /// true.
    /// </summary>
    private static Func<string, bool> Shows(params string[] texts)
    {
        return screen => texts.All(screen.Contains);
    }

    /// <summary>
    /// Prefix of the click path that every debug button shares.
    /// </summary>
    private const string Debug = "Canvas/BattlePanel/DebugPanel/DebugWidget/";

    [Fact]
    public void DebugButtonsChangeTheLocalValuesAndPlayTheirEffects()
    {
        using var host = new ClientHost();
        // All nine buttons are clicked first, and then one wait covers all their effects together.
        foreach (string button in new[] { "btnAddSpeed", "btnAddPower", "btnHitUp", "btnWarningHintTest", "btnAddMessageTest", "btnMiddleFirstBlood", "btnMiddlePopupBonus", "btnBuffBloodRFID", "btnBuffBullet" })
            host.Do("click " + Debug + button);
        // The "\s+" lets textValue sit on the line after its widget's name. That ties 5.0 to
        // widgets 1 and 3 and not to any other textValue on the screen.
        const string speed = "ProgressWidget1\\s+textValue \\[text \"5.0\"", power = "ProgressWidget3\\s+textValue \\[text \"5.0\"";
        string screen = host.ShowUntil(s => Shows("HitUp(Clone)", "textWarning [text \"模块离线\"", "MessageItem(Clone)", "PopupFirstBlood(Clone)", "PopupItem(Clone)", "BuffWithCD(Clone)", "BuffWithSpine(Clone)")(s)
            && System.Text.RegularExpressions.Regex.IsMatch(s, speed) && System.Text.RegularExpressions.Regex.IsMatch(s, power));
        Assert.Contains("HitUp(Clone)", screen);
        Assert.Contains("textWarning [text \"模块离线\"", screen);
        Assert.Contains("PopupFirstBlood(Clone)", screen);
        Assert.Contains("PopupItem(Clone) [image sp", screen);
        Assert.Contains("MessageItem(Clone)", screen);
        Assert.Matches("BuffWithCD\\(Clone\\)\\s+BuffImg \\[image buff_hp", screen);
        Assert.Matches("BuffWithSpine\\(Clone\\)\\s+BuffImg \\[image buff_bullet", screen);
        Assert.Matches(speed, screen);
        Assert.Matches(power, screen);
    }

    [Fact]
    public void SettingsOpenOnEscapeWithTheVersionAndTheirTabsTogglePages()
    {
        using var host = new ClientHost();
        // A press is a hold followed by a release. Input reports the key as down in the frame
        // after the hold.
        host.Do("hold Escape");
        host.Do("release Escape");
        string screen = host.ShowUntil(Shows("SetModulePanel(Clone)", "TextVersion [text \"11.11\""));
        Assert.Contains("ControlPage", screen);
        host.Do("click Canvas/SetModulePanel(Clone)/Tabs/Tab0");
        screen = host.ShowUntil(s => !s.Contains("ControlPage"));
        Assert.DoesNotContain("ControlPage", screen);
        // With its page hidden, Tab0's image is plain white. Clicking again shows ControlPage and
        // tints the tab to (0.675, 1, 0.631).
        Assert.Contains("Tab0 [button] [image - fill 1 RGBA(1, 1, 1, 1)]", screen);
        host.Do("click Canvas/SetModulePanel(Clone)/Tabs/Tab0");
        Assert.Contains("Tab0 [button] [image - fill 1 RGBA(0.675, 1, 0.631, 1)]", host.ShowUntil(Shows("ControlPage")));

        host.Do("click Canvas/SetModulePanel(Clone)/SettingPanel/NetworkPage/UDPWidget/btnStartListen");
        // Starting UDP listening turns the button's label into StopListen.
        screen = host.ShowUntil(Shows("Text [text \"StopListen\""));
        Assert.Contains("Text [text \"StopListen\"", screen);
        host.Do("click Canvas/SetModulePanel(Clone)/SettingPanel/NetworkPage/CustomSettingWidget/btnOpen");
        screen = host.ShowUntil(Shows("CustomWidget(Clone)"));
        Assert.Contains("Text [text \"Close\"", screen);
        host.Do("click Canvas/SetModulePanel(Clone)/SettingPanel/NetworkPage/CustomSettingWidget/btnOpen");
        // A second click on btnOpen must close the custom widget that the first click opened.
        Assert.DoesNotContain("CustomWidget(Clone)", host.ShowUntil(s => !s.Contains("CustomWidget(Clone)")));

        host.Do("hold Escape");
        host.Do("release Escape");
        Assert.DoesNotContain("SetModulePanel(Clone)", host.ShowUntil(s => !s.Contains("SetModulePanel(Clone)")));
    }

    [Fact]
    public void SerialLinkOpensTheDevicesPortAndCarriesKeysMouseAndShootTests()
    {
        // A server runs for the whole test, because the client has to log in before its serial
        // link carries anything.
        using var server = new SelvaVel.Tests.ServerProcess(logSink: false);
        string dir = null;
        Process socat = null, reader = null;
        var frames = new List<string>();
        using var host = new ClientHost(d =>
        {
            dir = d;
            // The prepare callback runs before the client starts, so this file and the serial
            // links exist when it looks for them.
            File.WriteAllBytes(Path.Combine(d, "Login.bin"), new byte[] { 1 });
            // socat joins two pseudo-terminals. The client opens COM3 in its working folder, and
            // the frame reader opens device.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={d}/COM3 pty,raw,echo=0,link={d}/device") { UseShellExecute = false });
            var sw = Stopwatch.StartNew();
            while (!File.Exists(Path.Combine(d, "device")) && sw.ElapsedMilliseconds < 5000) Thread.Sleep(20);
            // SerialDevice prints one line per frame it reads. Lines are collected under a lock
            // because they arrive on another thread.
            reader = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SerialDevice.dll") + " " + Path.Combine(d, "device"))
            { RedirectStandardOutput = true, UseShellExecute = false });
            reader.OutputDataReceived += (s, e) => { if (e.Data != null) lock (frames) frames.Add(e.Data); };
            reader.BeginOutputReadLine();
        });
        try
        {
            // Login must finish before the port signal is checked.
            host.ShowUntil(Shows("状态：登录成功"));
            string screen = host.ShowUntil(Shows("ImgPortSig [image connect"));
            Assert.Contains("ImgPortSig [image connect", screen);
            host.Do("hold W");
            host.Do("hold Mouse0");
            host.Do("hold J");
            // The keys stay held for 500 ms so that frames sent while they are down reach the
            // reader.
            Thread.Sleep(500);
            host.Do("release W");
            host.Do("release Mouse0");
            host.Do("release J");
            Thread.Sleep(300);
            lock (frames)
            {
                // At least one frame must carry this key mask with the left button down and pass
                // both checksums. No frame may be reported bad.
                Assert.Contains(frames, f => f.Contains("keys=0x0001") && f.Contains("left=1") && f.EndsWith("crc8 ok crc16 ok"));
                Assert.DoesNotContain(frames, f => f.Contains("bad"));
            }
            var sw = Stopwatch.StartNew();
            while (!server.Stdout.Contains("Robot[1] 射击延时测试开始") && sw.ElapsedMilliseconds < 5000) Thread.Sleep(50);
            Assert.Contains("Robot[1] 射击延时测试开始", server.Stdout);

            host.Do("hold Escape");     // the open settings pause the input
            host.Do("release Escape");
            host.ShowUntil(Shows("SetModulePanel(Clone)"));
            int count;
            // The frame count is taken once the settings are open and must not grow over the next
            // 500 ms.
            lock (frames) count = frames.Count;
            Thread.Sleep(500);
            lock (frames) Assert.Equal(count, frames.Count);
        }
        finally
        {
            // The helpers are killed even when an assertion fails. The client is disposed later,
            // at the end of the method, through its using declaration.
            reader?.Kill();
            socat?.Kill();
        }
    }

    [Fact]
    public void VideoShowsTheCaptureDeviceTheHostGivesAndStopsOnTheButton()
    {
        // The --camera argument names the capture device, and the video panel must show that name
        // with a connected signal.
        using var host = new ClientHost(args: "--camera \"USB capture\"");
        Assert.Contains("VideoPanel [raw USB capture]", host.ShowUntil(Shows("VideoPanel [raw USB capture]", "ImgVideoSig [image connect")));
        host.Do("hold Escape");
        host.Do("release Escape");
        // The device page must be showing, with its button reading Close, before that button is
        // clicked.
        host.ShowUntil(Shows("dropdown [dropdown 0]", "Text [text \"Close\""));
        host.Do("click Canvas/SetModulePanel(Clone)/SettingPanel/DevicePage/VideoCaptureWidget/btnStart");
        // After the click the panel shows "-" and the signal turns disconnected.
        Assert.Contains("VideoPanel [raw -]", host.ShowUntil(Shows("VideoPanel [raw -]", "ImgVideoSig [image disconnect")));
    }

    [Fact]
    public void BattleIsRecordedOnlyWhenRecordTxtAsksForIt()
    {
        using (var match = new Match(1, 11))
        {
            match.Gm("-battle", "Fighting(Clone)");
            Assert.True(match.Host.WaitFor("VideoCaptureCtrl: capture started"));
            match.Gm("-validate", "ResultPanel(Clone)");
            Assert.True(match.Host.WaitFor("VideoCaptureCtrl: capture stopped"));
        }
        // This match is made with a leading "0". Its whole output must hold no capture line, where
        // the first match logged both start and stop.
        using (var match = new Match("0", 1, 11))
        {
            match.Gm("-battle", "Fighting(Clone)");
            match.Gm("-validate", "ResultPanel(Clone)");
            Assert.DoesNotContain("VideoCaptureCtrl: capture", match.Host.Output);
        }
    }

    [Fact]
    public void SceneHelpersCycleTheirFillAndAskForTheirScene()
    {
        using var host = new ClientHost();
        string first = host.ShowUntil(Shows("RadialFillEffect"));
        Thread.Sleep(300);
        string second = host.ShowUntil(Shows("RadialFillEffect"));
        // Fill returns the line that follows RadialFillEffect. Trim removes a trailing carriage
        // return left by splitting on '\n'. ElementAt(1) throws when no line follows.
        string Fill(string s) => s.Split('\n').SkipWhile(l => !l.Contains("RadialFillEffect")).ElementAt(1).Trim();
        // Two screens taken at least 300 ms apart must differ, which shows that the fill is
        // moving.
        Assert.NotEqual(Fill(first), Fill(second));
        host.Do("click Canvas/Helpers/LoadScene/BtnLoadScene");
        // The click must reach Application.LoadLevel, which only logs the scene name.
        Assert.True(host.WaitFor("LoadLevel Main"));
    }
}
