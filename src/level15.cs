/*
 * Runs a timed character-matching round: five four-character lines are drawn from a text asset,
 * the character at position 2 of each is shown in a row, and the player must click the button
 * holding that line's first character, one row at a time and top to bottom. ClickAction only
 * records the click; Update checks it on the next frame, scores it and moves the highlight down.
 * Once all five rows are done, a new set is dealt. Two coroutines run alongside: one counts down
 * the clock and one keeps the star image in step with starCount. When the clock runs out, the best
 * score and stars are saved and the game-over scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class level15 : MonoBehaviour
{
    public Image titleImg;
    /// <summary>
    /// Seconds left in the round. It only goes down after the first click sets isStartClock, and
    /// ShowClock clamps it at 0.
    /// </summary>
    private float totalTime = 60;

    /// <summary>
    /// Indexed by starCount, so element 0 is the no-star image and element 3 is the three-star
    /// image.
    /// </summary>
    public Sprite[] starLevelImg = new Sprite[4];


    private bool isStartClock;
    private bool isGameOver;

    /// <summary>
    /// Set by a wrong answer and cleared by ShowClock on its next tick, after it takes off the
    /// two-second penalty.
    /// </summary>
    private bool errorClock;

    public Text clockText;

    public Image clockImg;
    public Text show2sec;
    public Image showStarLevel;

    private int scoreCount;
    private int starCount;

    private int answer_index;
    private int choose_index;


    private bool isClick;

    /// <summary>
    /// Number of rows per round. Every five-element array below, and the five fixed Debug.Log lines
    /// in ShowGame, depend on it being 5.
    /// </summary>
    private int row = 5;

    public GameObject[] fantiNames = new GameObject[5];
    public GameObject[] jiantiNames = new GameObject[5];


    public TextAsset wordFile;

    /// <summary>
    /// Holds only the four-character lines from wordFile. ShowGame picks indices into it, so it
    /// needs at least row entries, or GetRandom never finishes.
    /// </summary>
    private List<string> textList = new List<string>();
    public Text[] answerText = new Text[5];

    public GameObject[] answerButton = new GameObject[5];

    /// <summary>
    /// Index into textList of the word shown in each row, or -1 after ResetNames.
    /// </summary>
    private int[] selectWordIndex = new int[5] { -1, -1, -1, -1, -1 };

    /// <summary>
    /// Expected answer for each row. A button is correct when its text equals the entry at
    /// completeIndex.
    /// </summary>
    private string[] answerOfWord = new string[5] { "", "", "", "", "" };
    /// <summary>
    /// Row the player must answer next, 0 to row. Reaching row makes UpdateShowGame deal a new
    /// round.
    /// </summary>
    private int completeIndex = 0;


    void Start()
    {
        PublicValue.level = 15;
        // The word list has to be loaded before ShowGame picks from it.
        GetTextFromFile(wordFile);
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    void GetTextFromFile(TextAsset file)
    {
        textList.Clear();
        // Splits only on '\n', so a line that ends in "\r\n" keeps the carriage return, which
        // counts toward the length check below.
        var lineArray = file.text.Split("\n"[0]);
        foreach (var line in lineArray)
        {
            // ShowGame reads characters 0 and 2, so each kept line needs at least three; exactly
            // four are required here.
            if (line.Length == 4)
            {
                textList.Add(line);
            }
        }
        Debug.Log(string.Format("num of words are {0}", textList.Count));
    }

    /// <summary>
    /// Counts totalTime down in real time, about every 0.04 s. The time spent in the wait is
    /// measured with lastTick, so the countdown does not depend on the wait being exact.
    /// </summary>
    IEnumerator ShowClock()
    {
        yield return new WaitForSeconds(0.01f);
        float lastTick = Time.time;
        // In practice mode the loop body never runs: there is no countdown, no penalty and no game
        // over from time.
        while (!PublicValue.practiceMode)
        {
            if (isStartClock == true)
            {
                if(errorClock == true)
                {
                    // A wrong answer costs 2 s at once. The clock turns red and the "2 sec" label
                    // appears, and both are reset after the following wait, so the flash lasts
                    // about one tick.
                    totalTime -= 2;
                    clockImg.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
                    show2sec.GetComponent<Text>().enabled = true;
                    errorClock = false;
                }
                // Example: lastTick 10.00 and Time.time 10.04 takes 0.04 s off, so 60 becomes
                // 59.96.
                totalTime -= Time.time - lastTick;
                if (totalTime < 0)
                {
                    totalTime = 0;
                    
                    ShowGameOver();
                }
            }
            lastTick = Time.time;
            yield return new WaitForSeconds(0.04f);

            // The two exact values, the untouched 60 and the clamped 0, are shown without
            // decimals. Every other value is shown to two decimals, for example "59.96".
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
    /// Copies this round's score and stars to PublicValue for the game-over scene. The per-level
    /// best is replaced, and the whole array is written to PlayerPrefsX, only when this round beats
    /// it. isGameOver makes ClickAction ignore any later clicks.
    /// </summary>
    void ShowGameOver()
    {
        isGameOver = true;

        PublicValue.score_tmp = scoreCount;
        PublicValue.star_tmp = starCount;

        if (PublicValue.score[PublicValue.level] < scoreCount)
        {
            PublicValue.score[PublicValue.level] = scoreCount;
            // The stored array is rebuilt from PublicValue.score, so the saved "Score" key always
            // holds every level's best value, not just this one.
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
    /// Polls starCount every 0.1 s and swaps the sprite. Values outside 0–3 leave the current image
    /// in place.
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
    /// Thresholds 50, 60 and 70 correct answers give 1, 2 and 3 stars. Each check needs the
    /// previous star count, so stars are given in order, and the star sound plays each time one is
    /// gained.
    /// </summary>
    void UpdateStarCount()
    {
        if (scoreCount >= 50 && starCount == 0)
        {
            starCount = 1;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 60 && starCount == 1)
        {
            starCount = 2;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 70 && starCount == 2)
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
    /// Called with the button index 0–4. It only stores the choice. Clicks are dropped after game
    /// over, or while an earlier click is still waiting for Update.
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

        // The first click starts the clock and hides the title image.
        if (isStartClock == false)
        {
            isStartClock = true;
            titleImg.enabled = false;
        }

        isClick = true;
        choose_index = id;
        Debug.Log(string.Format("id {0} is Click", id));
    }





    /// <summary>
    /// Escape is checked every frame it is held and loads the level selection. A pending click is
    /// scored once, and then isClick is cleared to accept the next one.
    /// </summary>
    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

        if (isClick == true)
        {
            Debug.Log(string.Format("choose_index={0}", choose_index));
            Debug.Log("you choose " + answerText[choose_index].text);
            Debug.Log("answer is  " + answerOfWord[completeIndex]);
            // The button's text is compared, not its index, so when two rows share the same first
            // character, either matching button counts.
            if (answerText[choose_index].text == answerOfWord[completeIndex])
            {
                SoundAction.instance.PlayClickAudio();

                UpdateScoreCount();
                UpdateStarCount();
                // Hides the used button so it cannot be picked again. completeIndex then moves on
                // to the next row before the display is refreshed.
                answerButton[choose_index].SetActive(false);
                completeIndex += 1;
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

    /// <summary>
    /// Shows the child "Image" of the row at x when op is 1, and hides it for any other op value,
    /// including the default 0.
    /// </summary>
    private void HighlightWord(int x, int op = 0)
    {
        Debug.Log(string.Format("HighlightWord x={0}", x));
        Image highlight = jiantiNames[x].transform.Find("Image").GetComponent<Image>();
        if (op == 1)
        {
            highlight.enabled= true;
        }
        else
        {
            highlight.enabled = false;
        }
    }

    /// <summary>
    /// Clears every row's texts and answers, shows all answer buttons again, removes every
    /// highlight and sets completeIndex back to 0 before a new set is dealt.
    /// </summary>
    private void ResetNames()
    {
        for (int i = 0; i < row; i++)
        {
            completeIndex = 0;
            selectWordIndex[i] = -1;
            answerOfWord[i] = "";
            fantiNames[i].GetComponentInChildren<Text>().text = "";
            jiantiNames[i].GetComponentInChildren<Text>().text = "";
            answerText[i].text = "";
            answerButton[i].SetActive(true);
            HighlightWord(i);
        }
    }

    /// <summary>
    /// Fills in the answer text for each finished row and clears its highlight. It then highlights
    /// the next row, or deals a fresh round after the fifth.
    /// </summary>
    private void UpdateShowGame()
    {
        for(int i=0; i<completeIndex; i++)
        {
            jiantiNames[i].GetComponentInChildren<Text>().text = answerOfWord[i];
            HighlightWord(i);
        }
        if(completeIndex < row)
        {
            HighlightWord(completeIndex, 1);
        }
        else
        {
            ShowGame();
        }
    }



    private void ShowGame()
    {
        ResetNames();
        // Five distinct indices into textList, so no word appears twice in the same round.
        List<int> tmp = GetRandom(0, textList.Count, row);

        Debug.Log(textList[tmp[0]]);
        Debug.Log(textList[tmp[1]]);
        Debug.Log(textList[tmp[2]]);
        Debug.Log(textList[tmp[3]]);
        Debug.Log(textList[tmp[4]]);

        for (int i = 0; i < row; i++)
        {
            selectWordIndex[i] = tmp[i];
            string name = textList[selectWordIndex[i]];
            // Example: for a line "ABCD", row i shows "C" and its expected answer is "A".
            fantiNames[i].GetComponentInChildren<Text>().text = name.Substring(2, 1);
            answerOfWord[i] = name.Substring(0, 1);
        }

        // A random order of 0–4 is used to shuffle the answers across the buttons, so button
        // position gives no hint of the row.
        var answer_temp = GetRandom(0, row, row);
        for(int i=0; i<row; i++)
        {
            answerText[i].text = answerOfWord[answer_temp[i]];
        }

        HighlightWord(completeIndex, 1);

    }



    /// <summary>
    /// Draws random integers in [minNum, maxNum) with an exclusive upper bound until ResultCount
    /// distinct values are collected, keeping them in the order drawn. The range must hold at least
    /// ResultCount values for the loop to end.
    /// </summary>
    List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        List<int> numbers = new List<int>();
        int count_all = 0;
        int value = 0;
        while (numbers.Count < ResultCount)
        {
            value = UnityEngine.Random.Range(minNum, maxNum);
            if (!numbers.Contains(value))
            {
                numbers.Add(value);
            }
            count_all += 1;

        }
        return numbers;
    }

}
