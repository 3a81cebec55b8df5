/*
 * Drives the start scene through Session's host commands and checks it through the objects
 * StartPage exposes. Each test builds a Session from a JSON of Android answers and a screen size,
 * starts the scene, and advances time with "wait" and input commands. It then reads label text,
 * active flags, scale, rotation, or the captured "java:" and "scene:" output lines. The second
 * test hands the first run's prefs file to a new Session to check what carries between runs.
 */
using UnityEngine;
using Xunit;

/// <summary>The start page's jobs, run through the host as a user would.</summary>
public class StartPageTests
{
    /// <summary>
    /// A gyroscope check value of 0.5 counts as uncalibrated, so the gyro warning shows.
    /// </summary>
    const string Uncalibrated = "{\"getGyroscopeCheckedValue\": 0.5}";
    /// <summary>
    /// A value of 1.0 counts as calibrated, and the empty JSON array answers the installed-games
    /// query. With the default 1920x1080 screen, no warning shows.
    /// </summary>
    const string Calibrated = "{\"getGyroscopeCheckedValue\": 1.0, \"getInstallGameInfosForUnity\": \"[]\"}";

    /// <summary>
    /// Throws if the object has no UILabel.
    /// </summary>
    static string Text(GameObject go) => go.GetComponent<UILabel>().text;

    [Fact]
    public void FirstRunShowsTheWarningsAndTheBarThenTheEnterLabel()
    {
        // The 1280x720 screen brings up the resolution warning beside the gyro warning.
        using var s = new Session(Uncalibrated, "1280x720");
        s.Start().Do("wait 0.2");
        StartPage page = StartPage.Instance;
        Assert.Contains("java: getGyroscopeCheckedValue()", s.Output.ToString());
        Assert.True(page.mGyroLable.activeSelf);
        Assert.Equal("陀螺仪未校准，画面可能旋转", Text(page.mGyroLable));
        Assert.True(page.mResolutionLable.activeSelf);
        s.Do("wait 2.3");
        // After 2.5 s in total the bar is about half full, so it takes roughly five seconds to
        // fill, and the enter label stays hidden until then.
        Assert.InRange(page.progressBar.value, 0.45f, 0.55f);
        Assert.False(page.mEnterLable.activeSelf);
        // An "ok" at 4.5 s, before the enter label shows, must not load the launcher.
        s.Do("ok", "wait 2");
        Assert.DoesNotContain("scene: launcher", s.Output.ToString());
        // By 5.5 s the bar is gone and the label shows its head-control prompt. Connecting the
        // remote swaps it for the remote prompt.
        s.Do("wait 1");
        Assert.False(page.progressBar.gameObject.activeSelf);
        Assert.Equal("瞄准此处进入", Text(page.mEnterLable));
        s.Do("remote on");
        Assert.Equal("按遥控器OK键", Text(page.mEnterLable));
    }

    [Fact]
    public void WithoutAWarningTheEnterLabelShowsAtOnceAndASecondRunSkipsTheChecks()
    {
        // Without warnings there is no bar to wait for, so the enter label is up within 0.2 s.
        using var first = new Session(Calibrated);
        first.Start().Do("wait 0.2");
        Assert.False(StartPage.Instance.mGyroLable.activeSelf);
        Assert.False(StartPage.Instance.mResolutionLable.activeSelf);
        Assert.True(StartPage.Instance.mEnterLable.activeSelf);

        // The second run reuses the first run's prefs with answers and a screen that would warn.
        // The gyroscope is never queried and neither warning shows.
        using var second = new Session(Uncalibrated, "1280x720", first.PrefsFile);
        second.Start().Do("wait 0.2");
        Assert.DoesNotContain("getGyroscopeCheckedValue", second.Output.ToString());
        Assert.False(StartPage.Instance.mGyroLable.activeSelf);
        Assert.False(StartPage.Instance.mResolutionLable.activeSelf);
    }

    /// <summary>
    /// Gaze only counts after a 1.5 s dwell, so each case waits its dwell plus 0.5 s.
    /// </summary>
    [Theory]
    [InlineData("ok", 0)]
    [InlineData("touch", 0)]
    [InlineData("gaze StartPage/mEnterLable", 1.5)]
    public void EnterLoadsTheLauncherAfterTheFade(string command, double dwell)
    {
        using var s = new Session(Calibrated);
        s.Start().Do("wait 0.2", command, "wait " + (dwell + 0.5));
        StartPage page = StartPage.Instance;
        // Half a second after entering, the start object has shrunk to 0.9 scale but the scene
        // hasn't changed. The launcher loads only after a further 1.2 s.
        Assert.Equal(0.9f, page.mStartObj.transform.localScale.x, 3);
        Assert.DoesNotContain("scene: launcher", s.Output.ToString());
        s.Do("wait 1.2");
        Assert.Contains("scene: launcher", s.Output.ToString());
    }

    [Theory]
    [InlineData("back")]
    [InlineData("esc")]
    public void BackQuitsThroughTheGlobalService(string command)
    {
        using var s = new Session(Calibrated);
        s.Start().Do("wait 0.2", command);
        // Both keys reach the Java quit call and set the host Player's quit flag.
        Assert.Contains("java: quit()", s.Output.ToString());
        Assert.True(UnityEngine.Host.Player.QuitRequested);
    }

    [Fact]
    public void TheRemoteSwitchesHeadControl()
    {
        using var s = new Session(Calibrated);
        // With the remote on, a 30 degree yaw leaves the head still and the centre cross hidden.
        // Turning it off restores head rotation, the cross and the gaze prompt.
        s.Start().Do("wait 0.2", "remote on", "head 0 30 0");
        Transform head = Object.FindObjectOfType<MojingVRHead>().transform;
        Assert.False(PlayerData.HeadControl);
        Assert.False(CenterCross.Instance.gameObject.activeSelf);
        Assert.Equal(0f, head.localEulerAngles.y, 1);
        s.Do("remote off", "head 0 30 0");
        Assert.True(PlayerData.HeadControl);
        Assert.True(CenterCross.Instance.gameObject.activeSelf);
        Assert.Equal(30f, head.localEulerAngles.y, 1);
        Assert.Equal("瞄准此处进入", Text(StartPage.Instance.mEnterLable));
    }

    [Fact]
    public void RollingTheHeadFlipsThePageWithADeadBand()
    {
        using var s = new Session(Calibrated);
        // A 180 degree roll flips the page. A 90 degree roll lies inside the dead band, so the
        // page stays flipped until the roll returns to 0.
        s.Start().Do("wait 0.2", "head 0 0 180");
        Transform page = StartPage.Instance.transform;
        Assert.Equal(180f, page.eulerAngles.z, 1);
        s.Do("head 0 0 90");
        Assert.Equal(180f, page.eulerAngles.z, 1);
        s.Do("head 0 0 0");
        Assert.Equal(0f, page.eulerAngles.z, 1);
    }
}
