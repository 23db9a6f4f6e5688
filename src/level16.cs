/*
 * Runs a timed number hunt over sixteen three-digit numbers: exactly one has a middle digit larger
 * than both the other digits, and the player must click it. ShowGame deals fifteen numbers that
 * fail that test plus one that passes, swaps the passing one into a random slot and writes all of
 * them to the page texts. ClickAction turns the clicked slot into its number, and Update scores it
 * and deals a new board after each correct pick. The countdown, penalty and save behaviour are
 * shared with the star and clock coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class level16 : MonoBehaviour
{
    public Image titleImg;
    /// <summary>
    /// Seconds left. It only goes down once the first click sets isStartClock.
    /// </summary>
    private float totalTime = 60;

    public Sprite[] starLevelImg = new Sprite[4];


    private bool isStartClock;
    private bool isGameOver;

    /// <summary>
    /// Set by a wrong pick and cleared by ShowClock, which takes off 2 s and flashes the clock.
    /// </summary>
    private bool errorClock;

    public Text clockText;

    public Image clockImg;
    public Text show2sec;
    public Image showStarLevel;

    private int scoreCount;
    private int starCount;

    /// <summary>
    /// Holds the value of the target number, not a slot index. It is compared with choose_index,
    /// which ClickAction also sets to a value.
    /// </summary>
    private int answer_index;
    private int choose_index;


    private bool isClick;

    /// <summary>
    /// Number of decoy values. The target is added after them, so the board has maxNum + 1 = 16
    /// entries, which matches the size of page.
    /// </summary>
    private static int maxNum = 15;

    /// <summary>
    /// Bounds for Random.Range. Its upper bound is exclusive, so drawn values run from 100 to 998.
    /// </summary>
    private int startNum = 100;
    private int endNum = 999;

    /// <summary>
    /// The sixteen board values, in on-screen slot order.
    /// </summary>
    private List<int> randomList;

    private List<int> zhishu = new List<int>()
    {
        2,3,5,7,11,13,17,19,23,29,31,37,41,43,47,53,59,61,67,71,73,79,83,89,97
    };

    /// <summary>
    /// One text per board slot. ShowGame writes slot i from randomList[i].
    /// </summary>
    public Text[] page = new Text[maxNum + 1];


    void Start()
    {
        PublicValue.level = 16;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    /// <summary>
    /// Each tick takes off the real time since the last tick, plus 2 s when errorClock is set. At 0
    /// it calls ShowGameOver. In practice mode the loop never runs.
    /// </summary>
    IEnumerator ShowClock()
    {
        yield return new WaitForSeconds(0.01f);
        float lastTick = Time.time;
        while (!PublicValue.practiceMode)
        {
            if (isStartClock == true)
            {
                if(errorClock == true)
                {
                    totalTime -= 2;
                    clockImg.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
                    show2sec.GetComponent<Text>().enabled = true;
                    errorClock = false;
                }
                totalTime -= Time.time - lastTick;
                if (totalTime < 0)
                {
                    totalTime = 0;

                    ShowGameOver();
                }
            }
            lastTick = Time.time;
            yield return new WaitForSeconds(0.04f);

            // The exact values 60 and 0 are printed as whole numbers. Any other value is printed
            // with two decimals.
            if (totalTime != 60 && totalTime != 0)
            {
                clockText.text = string.Format("{0:F2}", totalTime);
            }
            else
            {
                clockText.text = string.Format("{0}" , totalTime);
            }
            clockImg.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            show2sec.GetComponent<Text>().enabled = false;
        }

    }


    void UpdateErrorClock()
    {
        errorClock = true;
    }


    /// <summary>
    /// Passes this round's result to the game-over scene through PublicValue. It saves the whole
    /// score or star array with PlayerPrefsX only when this level's stored best is beaten, then
    /// loads "gameover".
    /// </summary>
    void ShowGameOver()
    {
        isGameOver = true;

        PublicValue.score_tmp = scoreCount;
        PublicValue.star_tmp = starCount;

        if (PublicValue.score[PublicValue.level] < scoreCount)
        {
            PublicValue.score[PublicValue.level] = scoreCount;
            int[] scores = new int[PublicValue.MaxLevel];
            for (var i = 0; i < PublicValue.MaxLevel; i++)
            {
                scores[i] = PublicValue.score[i];
            }
            PlayerPrefsX.SetIntArray("Score", scores);
        }

        if (PublicValue.star[PublicValue.level] < starCount)
        {
            PublicValue.star[PublicValue.level] = starCount;
            int[] stars = new int[PublicValue.MaxLevel];
            for (var i = 0; i < PublicValue.MaxLevel; i++)
            {
                stars[i] = PublicValue.star[i];
            }
            PlayerPrefsX.SetIntArray("Star", stars);
        }

        SceneManager.LoadScene("gameover");

    }


    /// <summary>
    /// Polls starCount every 0.1 s and shows the matching sprite for 0–3 stars.
    /// </summary>
    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(0.01f);
        while (true)
        {

            switch (starCount)
            {
                case 0:
                    {
                        showStarLevel.sprite = starLevelImg[0];

                    }
                    break;
                case 1:
                    {
                        showStarLevel.sprite = starLevelImg[1];

                    }
                    break;
                case 2:
                    {
                        showStarLevel.sprite = starLevelImg[2];

                    }
                    break;
                case 3:
                    {
                        showStarLevel.sprite = starLevelImg[3];

                    }
                    break;
                default:
                    break;
            }
            yield return new WaitForSeconds(0.1f);
        }

    }




    /// <summary>
    /// Stars are given at 10, 15 and 20 correct picks, one at a time and in order, with a sound for
    /// each.
    /// </summary>
    void UpdateStarCount()
    {
        if (scoreCount >= 10 && starCount == 0)
        {
            starCount = 1;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 15 && starCount == 1)
        {
            starCount = 2;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 20 && starCount == 2)
        {
            starCount = 3;
            SoundAction.instance.PlayStarAudio();
        }
    }


    void UpdateScoreCount()
    {
        scoreCount += 1;
    }




    /// <summary>
    /// Turns the clicked slot into the number shown there, so Update can compare values directly.
    /// Example: if slot 4 shows 372, choose_index becomes 372.
    /// </summary>
    public void ClickAction(int id)
    {
        if (isGameOver == true)
        {
            return;
        }

        // while the last action is not finished, avoid clock again
        if (isClick == true)
        {
            return;
        }

        if (isStartClock == false)
        {
            isStartClock = true;
            titleImg.enabled = false;
        }

        isClick = true;
        choose_index = randomList[id];
    }





    /// <summary>
    /// Escape loads level selection. A pending click is scored once: a right pick adds score, may
    /// add a star and redeals, while a wrong pick plays the error sound and flags the penalty.
    /// </summary>
    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

        if (isClick == true)
        {
            if (choose_index == answer_index)
            {
                SoundAction.instance.PlayClickAudio();

                UpdateScoreCount();
                UpdateStarCount();
                UpdateShowGame();
            }
            else
            {
                SoundAction.instance.PlayErrorAudio();

                UpdateErrorClock();
            }

            isClick = false;
        }
    }




    private void UpdateShowGame()
    {
        ShowGame();
    }



    private void ShowGame()
    {
        // Fifteen distinct values that fail SpecNum, so none of the decoys also counts as an
        // answer.
        randomList = GetRandom(startNum, endNum, maxNum);
        // One value that passes SpecNum. It is added last and also stored as answer_index.
        var tmp = GetRandomSpecNum(startNum, endNum, 1);
        randomList.Add(tmp[0]);
        answer_index = tmp[0];

        // Swaps the target from the last position with a random slot, possibly itself, so it can
        // land anywhere on the board.
        int randomid = UnityEngine.Random.Range(0, randomList.Count);
        int t = randomList[randomList.Count - 1];
        randomList[randomList.Count - 1] = randomList[randomid];
        randomList[randomid] = t;


        for (var i = 0; i < randomList.Count; i++)
        {
            page[i].text = randomList[i].ToString();
        }

    }


    /// <summary>
    /// True when the tens digit is strictly greater than both the hundreds and units digits.
    /// Example: 152 gives 1, 5, 2, and 5 &gt; 1 and 5 &gt; 2, so true. 155 gives false because 5 is
    /// not greater than 5. Values outside 100–999 are false.
    /// </summary>
    private bool SpecNum(int value)
    {
        if(value < 100 || value > 999)
        {
            return false;
        }
        int gewei = value % 10;
        int shiwei = (value / 10) % 10;
        int baiwei = (value / 10) / 10;
        if(shiwei > baiwei && shiwei > gewei)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Collects ResultCount distinct values in [minNum, maxNum) that pass SpecNum, drawing again
    /// until enough are found.
    /// </summary>
    List<int> GetRandomSpecNum(int minNum, int maxNum, int ResultCount)
    {
        List<int> numbers = new List<int>();

        int value = 0;
        while (numbers.Count < ResultCount)
        {
            value = UnityEngine.Random.Range(minNum, maxNum);
            if (!numbers.Contains(value) && SpecNum(value) == true)
            {
                numbers.Add(value);
            }

        }
        return numbers;
    }

    /// <summary>
    /// Same as GetRandomSpecNum but keeps only values that fail SpecNum.
    /// </summary>
    List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        List<int> numbers = new List<int>();

        int value = 0;
        while (numbers.Count < ResultCount)
        {
            value = UnityEngine.Random.Range(minNum, maxNum);
            if (!numbers.Contains(value) && SpecNum(value) == false)
            {
                numbers.Add(value);
            }

        }
        return numbers;
    }
}
