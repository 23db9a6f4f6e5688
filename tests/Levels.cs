/*
 * Each level script is run through Play's text commands ("tap", "wait", "escape"), and the tests
 * check what it prints, the fields read from it by reflection, PublicValue, and the PlayerPrefs
 * arrays. Every theory takes its rows from All, one row per level, so a rule that fails shows
 * which level broke it. Each test starts a new save file, except the saving test, which uses
 * Restart so that later runs see what earlier runs saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules every level shares: the first tap starts the clock, right answers score and deal the
/// next puzzle, stars come at the level's thresholds, a wrong answer costs its seconds, and at 0
/// the best results are saved only when beaten.
/// </summary>
public class Levels
{
    /// <summary>
    /// Row order matches the theory parameters: script name, its index in PublicValue's arrays and
    /// the saved arrays, its three star thresholds in rising order, and the seconds a wrong answer
    /// takes off.
    /// </summary>
    public static IEnumerable<object[]> All()
    {
        yield return new object[] { "level1", 1, new[] { 10, 20, 30 }, 2f };
        yield return new object[] { "level2", 2, new[] { 20, 25, 30 }, 5f };
        yield return new object[] { "level3", 3, new[] { 10, 15, 20 }, 2f };
        yield return new object[] { "level4", 4, new[] { 20, 25, 30 }, 5f };
        yield return new object[] { "level10", 10, new[] { 20, 25, 30 }, 2f };
        yield return new object[] { "level11", 11, new[] { 35, 40, 45 }, 2f };
        yield return new object[] { "level12", 12, new[] { 15, 20, 25 }, 2f };
        yield return new object[] { "level13", 13, new[] { 40, 50, 60 }, 2f };
        yield return new object[] { "level14", 14, new[] { 10, 20, 30 }, 2f };
        yield return new object[] { "level15", 15, new[] { 50, 60, 70 }, 2f };
        yield return new object[] { "level16", 16, new[] { 10, 15, 20 }, 2f };
        yield return new object[] { "level17", 17, new[] { 10, 15, 20 }, 2f };
    }

    [Theory, MemberData(nameof(All))]
    public void A_round_scores_gives_stars_at_the_thresholds_and_saves_a_new_best_at_0(string level, int number, int[] stars, float penalty)
    {
        Play.Start(level);
        Assert.Equal(number, PublicValue.level);
        Image title = Play.Field<Image>("titleImg");
        Assert.True(title.enabled);
        // Puzzle leaves out the clock and HUD lines, so two deals can be compared even though time
        // has passed; it also clears the output, so the next count sees only the scoring tap.
        string first = Play.Puzzle();

        Play.ScoreTo(1);
        Assert.False(title.enabled);
        // Count matches whole lines, so the tap must print the click line exactly once.
        Assert.Equal(1, Play.Count(Play.Printed(), "sound: click"));
        string second = Play.Puzzle();
        Play.ScoreTo(2);
        // A new deal can match the last one by chance, but hardly twice.
        Assert.True(second != first || Play.Puzzle() != second);
        // For level1 (10, 20, 30), reaching 9 leaves 0 stars and 10 gives 1; then 19 leaves 1 and
        // 20 gives 2, and so on.
        for (int i = 0; i < 3; i++)
        {
            Play.ScoreTo(stars[i] - 1);
            Assert.Equal(i, Play.Field<int>("starCount"));
            // The clear makes the star sound count cover only the taps from one below the
            // threshold up to it.
            Play.Printed();
            Play.ScoreTo(stars[i]);
            Assert.Equal(i + 1, Play.Field<int>("starCount"));
            Assert.Equal(1, Play.Count(Play.Printed(), "sound: star"));
        }
        Play.Do("wait 0.2");
        Assert.Equal("starLevelImg[3]", Play.Field<Image>("showStarLevel").sprite.name);

        // 61 seconds is more than the 60 s the clock starts with, so the round must have ended by
        // then.
        Play.Do("wait 61");
        Assert.Contains("load scene: gameover", Play.Printed());
        Assert.Equal(stars[2], PublicValue.score_tmp);
        Assert.Equal(3, PublicValue.star_tmp);
        // The new file held nothing, so the final score and 3 stars count as a new best and are
        // saved under this level's number.
        Assert.Equal(stars[2], PlayerPrefsX.GetIntArray("Score")[number]);
        Assert.Equal(3, PlayerPrefsX.GetIntArray("Star")[number]);
    }

    [Theory, MemberData(nameof(All))]
    public void A_wrong_answer_plays_the_error_sound_and_takes_its_seconds_off_the_clock(string level, int number, int[] stars, float penalty)
    {
        Play.Start(level);
        // A right tap first, because the clock only starts on the first tap.
        Play.Do(Play.RightTap(), "wait 0.1");
        string wrong = Play.WrongTap();
        float before = Play.Field<float>("totalTime");
        Play.Printed();

        // The tap's frame and the wait make six frames, two or three ticks of 0.04 s.
        Play.Do(wrong, "wait 0.1");
        // Example with a 2 s penalty: a fall of 2.08 or 2.12 leaves 0.08 or 0.12 of ticking,
        // inside the range.
        Assert.InRange(before - Play.Field<float>("totalTime") - penalty, 0.06f, 0.14f);
        Assert.Equal(1, Play.Count(Play.Printed(), "sound: error"));
        // The wrong tap neither adds to nor takes from the one point scored.
        Assert.Equal(1, Play.Field<int>("scoreCount"));
    }

    [Theory, MemberData(nameof(All))]
    public void Score_and_stars_are_each_saved_only_when_beaten(string level, int number, int[] stars, float penalty)
    {
        // Each run starts from the saved file, as a user's runs do.
        string other = level == "level1" ? "level2" : "level1";
        // A different level first, so the test can check that saving this level leaves another
        // level's slot alone.
        Play.Start(other);
        Play.Do(Play.RightTap(), "wait 61");
        Play.Restart(level);
        Play.ScoreTo(stars[0]);
        // Second run: stars[0] and 1 star are a new best and are saved.
        Play.Do("wait 61");
        Play.Restart(level);
        // Third run scores only 1, which must beat neither the saved score nor the saved star
        // count.
        Play.Do(Play.RightTap(), "wait 61");
        Assert.Contains("load scene: gameover", Play.Printed());
        int[] score = PlayerPrefsX.GetIntArray("Score");
        Assert.Equal(stars[0], score[number]);
        // level1 and level2 use slots 1 and 2, so the other level's saved 1 is still there.
        Assert.Equal(1, score[other == "level1" ? 1 : 2]);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("Star")[number]);
    }

    [Theory, MemberData(nameof(All))]
    public void In_practice_mode_the_clock_never_runs(string level, int number, int[] stars, float penalty)
    {
        Play.Start(level);
        // The clock's loop first reads the mode after its opening wait, a frame from now.
        PublicValue.practiceMode = true;
        Play.Do(Play.RightTap());
        Play.Do(Play.WrongTap(), "wait 61");
        Assert.DoesNotContain("load scene", Play.Printed());
        // Neither the wrong tap's penalty nor the 61 s wait took anything off the starting 60.
        Assert.Equal(60f, Play.Field<float>("totalTime"));
    }

    [Theory, MemberData(nameof(All))]
    public void Escape_goes_to_SelectLevel_without_saving(string level, int number, int[] stars, float penalty)
    {
        Play.Start(level);
        Play.Do(Play.RightTap(), "escape");
        Assert.Contains("load scene: SelectLevel", Play.Printed());
        // The saved score array is still all zero after escape, even though a point was scored.
        Assert.Equal(new int[PublicValue.MaxLevel], PlayerPrefsX.GetIntArray("Score"));
        Assert.Equal(0, PublicValue.score[number]);
        Assert.Equal(0, PublicValue.score_tmp);
    }
}
