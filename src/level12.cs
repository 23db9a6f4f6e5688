/*
 * Runs a 60-second colour round on nine page images. Each round gives the pages nine different
 * colours from a palette of 16 and picks one hidden page whose colour then drifts on every physics
 * step; the player must click that page. ClickAction records the clicked id, and Update judges it
 * on the next frame, recolouring all pages and picking a new one on a hit or flagging a two-second
 * penalty for ShowClock on a miss. ShowClock counts down from the first click and ends the game
 * through ShowGameOver, which saves best results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level12 : MonoBehaviour
{
    float totalTime = 60;
    public Image titleImg;
    private bool isStartClock = false;
    private bool isGameOver = false;
    private bool errorClock = false;
    public Text clockText;
    public Image clockImg;
    public Text show2sec;
    public Sprite[] starLevelImg = new Sprite[4];
    public Image showStarLevel;

    private int scoreCount = 0;
    private int starCount = 0;
    private int answer_index;
    private int choose_index;
    private bool isClick;

    /// <summary>
    /// Palette size; it must be at least maxPageNum, or GetRandom cannot draw nine distinct
    /// entries.
    /// </summary>
    private static int maxColorNum = 16;

    private static int maxPageNum = 9;
    /// <summary>
    /// answer_index indexes this array, and the id passed to ClickAction is compared with it.
    /// </summary>
    public Image[] page = new Image[maxPageNum];
    private int[] optionColorCode = { 0xff0000, 0xffb6c1, 0xff6600, 0xFFFF00, 0x00FF00, 0x0000FF, 0x000000, 0xa9a9a9, 0xa0522d, 0xff3300, 0xff9900, 0x99ff00 , 0x00ffff, 0x6600ff, 0xff00ff, 0xff0066 };
    /// <summary>
    /// Per-channel change applied each physics step to R, G and B, flipped between +1 and -1 at the
    /// bounds. It is not reset between rounds, so each channel's direction carries over to the next
    /// answer page.
    /// </summary>
    private int[] step = { 1, 1, 1 };


    // Use this for initialization
    void Start()
    {
        // ShowGameOver uses this as the index into the per-level score and star arrays.
        PublicValue.level = 12;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    IEnumerator ShowClock()
    {
        yield return new WaitForSeconds(0.01f);
        float lastTick = Time.time;
        // In practice mode the loop never runs, so time never falls and the round never ends by
        // the clock.
        while (!PublicValue.practiceMode)
        {
            if (isStartClock)
            {
                if (errorClock)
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

            // Exactly 60 and exactly 0 print without decimals; other values print two decimals.
            if (totalTime != 60 && totalTime != 0)
            {
                clockText.text = string.Format("{0:F2}", totalTime);
            }
            else
            {
                clockText.text = string.Format("{0}", totalTime);
            }
            clockImg.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            show2sec.GetComponent<Text>().enabled = false;

        }
    }

    private void UpdateErrorClock()
    {
        errorClock = true;
    }

    /// <summary>
    /// Saves score and stars as bests only when they beat this level's stored values, writing the
    /// whole MaxLevel-long array under one key.
    /// </summary>
    private void ShowGameOver()
    {
        isGameOver = true;
        PublicValue.score_tmp = scoreCount;
        PublicValue.star_tmp = starCount;
        if (PublicValue.score[PublicValue.level] < scoreCount)
        {
            PublicValue.score[PublicValue.level] = scoreCount;
            int[] newArray = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                newArray[i] = PublicValue.score[i];
            }
            PlayerPrefsX.SetIntArray("Score", newArray);
        }
        if (PublicValue.star[PublicValue.level] < starCount)
        {
            PublicValue.star[PublicValue.level] = starCount;
            int[] newArray = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                newArray[i] = PublicValue.star[i];
            }
            PlayerPrefsX.SetIntArray("Star", newArray);
        }
        SceneManager.LoadScene("gameover");
    }

    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(0.01f);
        while (true)
        {
            switch (starCount)
            {
                case 0:
                    showStarLevel.sprite = starLevelImg[0];
                    break;
                case 1:
                    showStarLevel.sprite = starLevelImg[1];
                    break;
                case 2:
                    showStarLevel.sprite = starLevelImg[2];
                    break;
                case 3:
                    showStarLevel.sprite = starLevelImg[3];
                    break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Stars come at 15, 20 and 25 points, each needing the one before.
    /// </summary>
    private void UpdateStarCount()
    {
        if (scoreCount >= 15 && starCount == 0)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 20 && starCount == 1)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 25 && starCount == 2)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
    }

    private void UpdateScoreCount()
    {
        scoreCount += 1;
    }

    /// <summary>
    /// Only records the id; Update judges it. The first accepted click starts the clock and hides
    /// the title image.
    /// </summary>
    public void ClickAction(int id)
    {
        if (!isGameOver && !isClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }
            isClick = true;
            choose_index = id;
            Debug.Log(string.Format("choose_index is {0}, answer is {1}", choose_index, answer_index));
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

        // A hit recolours every page and picks a new answer; a miss leaves the drifting page where
        // it is.
        if (isClick)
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

    /// <summary>
    /// Runs at the physics rate, so the drift speed follows the fixed timestep, not the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        RandomChangeColor();
    }

    /// <summary>
    /// The colour is read back from the Image, moved one unit per channel and written again. A
    /// channel at 255 with step +1 becomes 256, is clamped to 255, and its step flips to -1, so it
    /// counts down from then on; alpha is converted but never stepped.
    /// </summary>
    private void RandomChangeColor()
    {
        Color nowColor = page[answer_index].GetComponent<Image>().color;
        int[] nowColorList = { (int)(nowColor.r*255), (int)(nowColor.g * 255), (int)(nowColor.b * 255), (int)(nowColor.a * 255) };
        
        for( int i = 0; i < 3; i++)
        {
            nowColorList[i] += step[i];
            if (nowColorList[i] > 255)
            {
                nowColorList[i] = 255;
                step[i] = -step[i];
            }            
            else if (nowColorList[i] < 0)
            {
                nowColorList[i] = 0;
                step[i] = -step[i];
            }
        }
        page[answer_index].GetComponent<Image>().color = new Color(nowColorList[0]/255.0f, nowColorList[1]/255.0f, nowColorList[2]/255.0f, nowColorList[3]/255.0f);


    }

    private void UpdateShowGame()
    {
        ShowGame();
    }

    private void ShowGame()
    {
        // Nine distinct palette indices, so no two pages start with the same colour.
        List<int> colorTypeList = GetRandom(0, maxColorNum, maxPageNum);
        for(int i = 0; i < maxPageNum; i++)
        {
            int colorVal = optionColorCode[colorTypeList[i]];
            // For 0xff0000: r = 0xff0000 / 65536 = 255, which becomes 1; g and b come out as 0.
            float r = colorVal / (256 * 256) / 255f, g = colorVal / 256 % 256 / 255f, b = colorVal % 256 / 255f;
            page[i].GetComponent<Image>().color = new Color(r, g, b, 1);
        }
        // The answer is chosen apart from the colours, and the previous answer's drifted colour is
        // overwritten by the recolouring above.
        answer_index = Random.Range(0, maxPageNum);
        Debug.Log(string.Format("answer_index is {0}", answer_index));
    }

    private List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        List<int> randomList = new List<int>();
        int randomNum = 0, i = 0;
        while (randomList.Count < ResultCount)
        {
            randomNum = Random.Range(minNum, maxNum);
            if (!randomList.Contains(randomNum))
            {
                randomList.Add(randomNum);
            }
            i++;
        }
        return randomList;
    }
}
