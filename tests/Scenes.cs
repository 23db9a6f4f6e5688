/*
 * These tests cover the splash's ad and scene timings, how the home scene first saves and later
 * loads the PlayerPrefs values, the buttons that load SelectLevel once the click sound ends,
 * escape in each scene, and turning sound off. Timings are checked in short waits on either side
 * of each expected moment, so an event that comes early or late shows up as unexpected output.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, home and back scenes, and the sounds.
/// </summary>
public class Scenes
{
    const string banner = "ads: load AdsType_ExpressBanner";

    /// <summary>
    /// Timeline: a banner load at 0, nothing by 1.9, a second load by 2.1, nothing by 3.9, a show
    /// by 4.1, nothing by 4.9, then home by 5.1 with StartGame as the running script.
    /// </summary>
    [Fact]
    public void The_splash_starts_the_video_ad_loads_a_banner_at_0_and_2_s_shows_it_at_4_s_and_goes_home_at_5_s()
    {
        Play.Start("warn");
        string printed = Play.Printed();
        Assert.Contains("ads: start video ad", printed);
        Assert.Equal(1, Play.Count(printed, banner));
        Play.Do("wait 1.9");
        Assert.Equal("", Play.Printed());
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Count(Play.Printed(), banner));
        Play.Do("wait 1.8");
        Assert.Equal("", Play.Printed());
        Play.Do("wait 0.2");
        Assert.Equal(1, Play.Count(Play.Printed(), "ads: show AdsType_ExpressBanner"));
        Play.Do("wait 0.8");
        Assert.Equal("", Play.Printed());
        Play.Do("wait 0.2");
        Assert.Contains("load scene: home", Play.Printed());
        Assert.IsType<StartGame>(Program.scene.script);
    }

    [Fact]
    public void Home_on_a_first_run_saves_LevelPased_1_and_zeroed_arrays()
    {
        Play.Start("StartGame");
        Assert.Equal(1, PublicValue.LevelPased);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelPased"));
        Assert.Equal(new int[PublicValue.MaxLevel], PlayerPrefsX.GetIntArray("Score"));
        Assert.Equal(new int[PublicValue.MaxLevel], PlayerPrefsX.GetIntArray("Star"));
    }

    [Fact]
    public void Home_on_a_later_run_loads_the_saved_arrays()
    {
        // Start gives a new file; the values written next stand for an earlier session.
        Play.Start("StartGame");
        int[] score = new int[PublicValue.MaxLevel];
        int[] star = new int[PublicValue.MaxLevel];
        score[3] = 18;
        star[3] = 2;
        PlayerPrefsX.SetIntArray("Score", score);
        PlayerPrefsX.SetIntArray("Star", star);
        PlayerPrefs.SetInt("LevelPased", 4);

        // Restart keeps the file, so StartGame must read these values rather than write zeros over
        // them.
        Play.Restart("StartGame");
        Assert.Equal(4, PublicValue.LevelPased);
        Assert.Equal(score, PublicValue.score);
        Assert.Equal(star, PublicValue.star);
    }

    [Theory]
    [InlineData("StartGame")]
    [InlineData("ReturnSelectLevel")]
    public void Its_button_plays_the_click_and_loads_SelectLevel_when_the_clip_ends(string script)
    {
        Play.Start(script);
        Play.Printed();
        Play.Do("tap", "wait 0.4");
        string printed = Play.Printed();
        Assert.Equal(1, Play.Count(printed, "sound: click"));
        // 0.4 s in, the clip has not finished, so nothing loads yet; by 0.6 s the scene has
        // loaded.
        Assert.DoesNotContain("load scene", printed);
        Play.Do("wait 0.2");
        Assert.Contains("load scene: SelectLevel", Play.Printed());
    }

    [Fact]
    public void Escape_at_home_quits()
    {
        Play.Start("StartGame");
        Play.Do("escape");
        Assert.Contains("quit", Play.Printed());
    }

    [Fact]
    public void Escape_on_the_back_button_loads_SelectLevel_at_once()
    {
        Play.Start("ReturnSelectLevel");
        Play.Do("escape");
        Assert.Contains("load scene: SelectLevel", Play.Printed());
    }

    [Fact]
    public void With_sound_off_nothing_plays_and_the_click_takes_no_time()
    {
        Play.Start("ReturnSelectLevel");
        PublicValue.soundEnable = false;
        Play.Printed();
        SoundAction.instance.PlayStarAudio();
        SoundAction.instance.PlayErrorAudio();
        Play.Do("tap");
        // The output is exactly the one load line, with no sound lines and no wait before it.
        Assert.Equal("load scene: SelectLevel\n", Play.Printed().Replace("\r", ""));
    }
}
