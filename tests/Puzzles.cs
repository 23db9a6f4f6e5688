/*
 * These facts test the word grids of level13 and level15 and the cards of level10, reaching
 * private methods by reflection through Call and reading fields through Play.Field. Cell turns a
 * word's start (column and row in xyIndex) and its direction into a cell index on a grid nine
 * cells wide, and TextOf and Highlighted read a grid cell's child components. The level13 layout
 * test builds a bare Scene and drives the script's own setup methods itself. The other tests start
 * a real scene and answer with Play.RightTap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// level13's crossing idioms, level15's character pairs and level10's cards.
/// </summary>
public class Puzzles
{
    static object Call(string method, params object[] args)
    {
        object script = Program.scene.script;
        // GetMethod with these flags finds only non-public instance methods, so a public method of
        // that name is not found.
        return script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(script, args);
    }

    /// <summary>
    /// The grid cell of letter k of level13's word i.
    /// </summary>
    static int Cell(int i, int k)
    {
        int[,] xy = Play.Field<int[,]>("xyIndex");
        bool down = Play.Field<int[]>("dir")[i] > 0;
        // A dir value above 0 means the word runs down, so letter k moves the row; otherwise it
        // moves the column. Example: start column 2, row 3, k = 1 gives 3*9+2+1 = 30 across and
        // (3+1)*9+2 = 38 down.
        return (xy[i, 1] + (down ? k : 0)) * 9 + xy[i, 0] + (down ? 0 : k);
    }

    static Text TextOf(GameObject cell)
    {
        return cell.GetComponentInChildren<Text>();
    }

    static bool Highlighted(GameObject cell)
    {
        // A cell counts as highlighted when the Image on its child named "Image" is enabled.
        return cell.transform.Find("Image").GetComponent<Image>().enabled;
    }

    [Fact]
    public void Every_level13_layout_crosses_its_words_and_finds_a_chain_in_the_word_file()
    {
        // The scene without its first frame, whose ShowGame would wait for a chain forever.
        Program.scene = new Scene("level13");
        Call("GetTextFromFile", Play.Field<TextAsset>("wordFile"));
        List<string> words = Play.Field<List<string>>("textList");
        // Layout types 0 to 16 are each tried.
        for (int type = 0; type < 17; type++)
        {
            Call("ChooseType", type);
            int[] connect = Play.Field<int[]>("connectIndex");
            int[] hidden = Play.Field<int[]>("answerIndex");
            for (int i = 0; i < 5; i++)
            {
                // The hidden letter of word i and the connecting letter of word i + 1 must fall on
                // the same cell, so the five blanks are where the words cross.
                Assert.Equal(Cell(i, hidden[i]), Cell(i + 1, connect[i]));
            }
            // The layout passes if at least one word in the file, used as the first word, leads to
            // a full chain of six.
            Assert.Contains(Enumerable.Range(0, words.Count), start =>
            {
                // As ShowGame links each next word from a first one.
                int[] chosen = Play.Field<int[]>("selectWordIndex");
                for (int i = 0; i < 6; i++)
                {
                    // Field returns the script's own array, not a copy, so these writes change the
                    // script's selectWordIndex.
                    chosen[i] = -1;
                }
                chosen[0] = start;
                for (int i = 0; i < 5; i++)
                {
                    // The hidden letter of word i is passed to FindNextWord with connect[i]; a
                    // negative result means no next word was found, and this starting word fails.
                    chosen[i + 1] = (int)Call("FindNextWord", words[chosen[i]].Substring(hidden[i], 1), 0, connect[i]);
                    if (chosen[i + 1] < 0)
                    {
                        return false;
                    }
                }
                return true;
            });
        }
    }

    [Fact]
    public void Level13_shows_six_idioms_with_five_blanks_and_fills_them_in_order()
    {
        Play.Start("level13");
        GameObject[] names = Play.Field<GameObject[]>("names");
        GameObject[] buttons = Play.Field<GameObject[]>("answerButton");
        Assert.Equal(19, names.Count(cell => cell.activeSelf));
        // Of the shown cells, exactly five are blank, one for each crossing.
        Assert.Equal(5, names.Count(cell => cell.activeSelf && TextOf(cell).text == ""));
        for (int i = 0; i < 5; i++)
        {
            GameObject blank = names[Cell(i, Play.Field<int[]>("answerIndex")[i])];
            Assert.Equal("", TextOf(blank).text);
            Assert.True(Highlighted(blank));
            string answer = Play.Field<string[]>("answerOfWord")[i];
            string tap = Play.RightTap();
            Play.Do(tap);
            // The fifth answer ends the puzzle and deals a new one, so the cell and button checks
            // apply only to the first four answers.
            if (i < 4)
            {
                Assert.Equal(answer, TextOf(blank).text);
                Assert.False(Highlighted(blank));
                // The button just used is hidden.
                Assert.False(buttons[int.Parse(tap.Substring(4))].activeSelf);
            }
        }
        Assert.Equal(0, Play.Field<int>("completeIndex"));
        Assert.All(buttons, button => Assert.True(button.activeSelf));
        // The new deal starts again at the first blank, with every button shown.
        Assert.True(Highlighted(names[Cell(0, Play.Field<int[]>("answerIndex")[0])]));
    }

    [Fact]
    public void Level15_asks_for_the_simplified_form_of_each_clue_in_order()
    {
        Play.Start("level15");
        GameObject[] clues = Play.Field<GameObject[]>("fantiNames");
        GameObject[] answers = Play.Field<GameObject[]>("jiantiNames");
        GameObject[] buttons = Play.Field<GameObject[]>("answerButton");
        List<string> pairs = Play.Field<List<string>>("textList");
        for (int i = 0; i < 5; i++)
        {
            // Single also checks that exactly one pair in the list has this clue as its third
            // character; the first character is the answer.
            string pair = pairs.Single(p => p.Substring(2, 1) == TextOf(clues[i]).text);
            Assert.NotEqual(pair.Substring(0, 1), pair.Substring(2, 1));
            Assert.True(Highlighted(answers[i]));
            string tap = Play.RightTap();
            Play.Do(tap);
            if (i < 4)
            {
                Assert.Equal(pair.Substring(0, 1), TextOf(answers[i]).text);
                Assert.False(Highlighted(answers[i]));
                Assert.False(buttons[int.Parse(tap.Substring(4))].activeSelf);
            }
        }
        Assert.Equal(0, Play.Field<int>("completeIndex"));
        Assert.All(buttons, button => Assert.True(button.activeSelf));
        // After the fifth answer, all answer cells are empty again for the new round.
        Assert.All(answers, answer => Assert.Equal("", TextOf(answer).text));
    }

    [Fact]
    public void Level10_cards_showing_a_picture_can_be_clicked_and_blank_ones_cannot()
    {
        Play.Start("level10");
        int answer = Play.Field<int>("answer_index");
        Play.Printed();
        // (answer + 1) % 56 is another card, and it wraps, so answer 55 gives 0.
        Play.Do("tap " + (answer + 1) % 56);
        Assert.Equal("", Play.Printed());
        // The title is still shown, so this tap did not count as the first tap either.
        Assert.True(Play.Field<Image>("titleImg").enabled);
        Play.Do("tap " + answer);
        Assert.Equal(1, Play.Field<int>("scoreCount"));
    }
}
