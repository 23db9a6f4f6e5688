/*
 * Runs a timed find-the-missing-number game. Twenty-five tiles show the numbers 1 to 25 in random
 * order, with the middle tile hidden as "?", and four buttons offer its value among three other
 * numbers. ClickAction reads the number on the pressed button, and Update scores it: a hit deals a
 * new board, and a miss flags a 2-second penalty for the ShowClock coroutine. After the first
 * click, Update also re-flips the tile images at random about once a second. When time runs out,
 * ShowGameOver saves the best score and stars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class level14 : MonoBehaviour
{
    public UnityEngine.UI.Image titleImg;
    /// <summary>
    /// Tile count. Index maxNum / 2 = 12 is the hidden middle tile.
    /// </summary>
    private static int maxNum = 25;
    private static int maxSelectNum = 4;
    public Button[] Smile = new Button[maxNum];
    public Button[] SelectResult = new Button[maxSelectNum];
    /// <summary>
    /// Together with endNum, the tiles show every number from startNum to endNum exactly once.
    /// </summary>
    private int startNum = 1;
    private int endNum = 25;
    private float totalTime = 60f;
    private bool isStartClock = false;
    private bool isGameOver = false;
    private bool errorClock = false;
    public Text clockText;
    public Image clockImg;
    public Text show2sec;

    /// <summary>
    /// Time of the last tile re-flip. Because it is static, it is shared by all instances and keeps
    /// its value when the scene is loaded again.
    /// </summary>
    private static float lastUpdateTime=0;
    /// <summary>
    /// Seconds between tile re-flips.
    /// </summary>
    private float RefleshLimitTime = 1;

    //三星等级
    public Sprite[] starLevelImg = new Sprite[4];
    public Image showStarLevel;
    private int scoreCount = 0;
    private int starCount = 0;

    /// <summary>
    /// The value hidden under the "?" tile.
    /// </summary>
    private int answer_index = 0;

    /// <summary>
    /// The number read from the pressed choice button, not the button's index.
    /// </summary>
    private int choose_index = 0;
    private bool isClick = false;
    private List<int> randomList;
    /// <summary>
    /// Set by the first click of any kind. Tile flipping starts only after it is set.
    /// </summary>
    private bool gameStartFalg = false;

    // Use this for initialization
    void Start()
    {
        PublicValue.level = 14;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    /// <summary>
    /// Runs only outside practice mode. Once started, each tick takes the time since the last one
    /// off the clock, plus 2 s when an error is pending. The red tint and label last one tick.
    /// </summary>
    IEnumerator ShowClock()
    {
        yield return new WaitForSeconds(.01f);
        float lastTick = Time.time;
        while (!PublicValue.practiceMode)
        {
            if (isStartClock)
            {
                if (errorClock)
                {
                    totalTime -= 2f;
                    clockImg.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

                    show2sec.GetComponent<Text>().enabled = true;
                    errorClock = false;
                }

                totalTime -= Time.time - lastTick;
                if (totalTime < 0f)
                {
                    totalTime = 0f;
                    ShowGameOver();
                }
            }
            lastTick = Time.time;
            yield return new WaitForSeconds(.04f);

            // Exactly 60 or exactly 0 is shown with no decimals, and any other value with two.
            if (totalTime != 60f && totalTime != 0f)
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

    void UpdateErrorClock()
    {
        errorClock = true;
    }

    /// <summary>
    /// Passes this run's results to the gameover scene and writes the per-level score or star array
    /// to PlayerPrefs only when it beats the stored value.
    /// </summary>
    void ShowGameOver()
    {
        isGameOver = true;

        PublicValue.score_tmp = scoreCount;
        PublicValue.star_tmp = starCount;
        if (PublicValue.score[PublicValue.level] < scoreCount)
        {
            PublicValue.score[PublicValue.level] = scoreCount;
            int[] data = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                data[i] = PublicValue.score[i];
            }
            PlayerPrefsX.SetIntArray("Score", data);
        }

        if (PublicValue.star[PublicValue.level] < starCount)
        {
            PublicValue.star[PublicValue.level] = starCount;
            int[] data = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                data[i] = PublicValue.star[i];
            }
            PlayerPrefsX.SetIntArray("Star", data);
        }
        SceneManager.LoadScene("gameover");
    }

    /// <summary>
    /// Every 0.1 s, shows the sprite for starCount; values outside 0 to 3 leave it unchanged.
    /// </summary>
    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(.01f);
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
                default:
                    break;
            }
            yield return new WaitForSeconds(.1f);
        }
    }
    /// <summary>
    /// Stars arrive at 10, 20 and 30 correct answers, one sound per step.
    /// </summary>
    void UpdateStarCount()
    {
        if (scoreCount >= 10 && starCount == 0)
        {
            starCount = 1;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 20 && starCount == 1)
        {
            starCount = 2;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 30 && starCount == 2)
        {
            starCount = 3;
            SoundAction.instance.PlayStarAudio();
        }
    }
    void UpdateScoreCount()
    {
        scoreCount++;
    }
    public void ClickAction(int id)
    {
        if (!gameStartFalg)
        {
            gameStartFalg = true;
        }
        if (!isGameOver && !isClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }

            isClick = true;

          // The pick is the number shown in the Text of the second child of the UI object the
          // EventSystem has selected. That text must parse as an integer.
          GameObject clickGameObject =  EventSystem.current.currentSelectedGameObject;//获取当前被点击的对象

            choose_index = System.Int32.Parse(clickGameObject.transform.GetChild(1).GetComponent<Text>().text);
            Debug.Log(string.Format("id {0} is Click, answer is {1}", choose_index, answer_index));
        }
    }
    void Update()
    {
        //单击回退键
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }
        if (isClick)
        {
            // A hit deals a whole new board, and a miss leaves the board as it is.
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
        else
            {
            float nowTime = Time.time;
            // The first frame only records the time, so the first re-flip comes more than 1 s
            // later.
            if (lastUpdateTime == 0)
                lastUpdateTime = nowTime;
            // Re-flips run only on frames with no pending click, and only after a click has
            // started the game.
            if (nowTime - lastUpdateTime>RefleshLimitTime&&gameStartFalg)
            {
                lastUpdateTime = nowTime;
                RandomRotation();
            }
           
            }
       
    }

    void RandomRotation()
    {
        for (int i = 0; i < maxNum; i++)
        {
            // The "?" tile is never flipped.
            if (i != maxNum / 2)
            {
                // Range(0, 100) yields 50 even values out of 100, so each flip is drawn half the
                // time, and a tile drawn both ways is turned half round.
                int XMirro = UnityEngine.Random.Range(0, 100);
                int YMirro = UnityEngine.Random.Range(0, 100);

                // Resetting to unflipped first keeps earlier flips from carrying over.
                Smile[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.one;
                if (XMirro % 2 == 0)
                {
                    Smile[i].transform.Find("Image").GetComponent<Image>().transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                if (YMirro % 2 == 0)
                {
                    Smile[i].transform.Find("Image").GetComponent<Image>().transform.localScale = new Vector3(XMirro % 2 == 0 ? -1f : 1f, -1f, 1f);
                }
            }
        }
    }
    void UpdateShowGame()
    {
        ShowGame();
    }
    void ShowGame()
    {
        // GetRandom(1, 26, 25) returns all of 1 to 25 in shuffled order, so the hidden value is
        // the one number missing from the other 24 tiles.
        randomList = GetRandom(startNum, endNum + 1, maxNum);
        answer_index = randomList[maxNum / 2];

        for (int i = 0; i < maxNum; i++)
        {
            if (i == maxNum / 2)
            {

                Smile[i].transform.Find("Text").GetComponent<Text>().text = string.Format("?");
            }
            else
            {
                Smile[i].transform.Find("Text").GetComponent<Text>().text = String.Format("{0}",randomList[i]);
            }
        }

        // Draws four distinct values, none equal to the answer. Slot i shows selectRes[i], so the
        // entry at the answer's slot is skipped.
        List<int> selectRes = GetRandomWithoutSpecNum(startNum, endNum + 1, maxSelectNum, answer_index);
        // One random slot, 0 to 3, gets the correct value.
        List<int> selectPos = GetRandom(0, maxSelectNum, 1);
        for (int i = 0; i < maxSelectNum; i++)
        {
            if (i == selectPos[0])
            {
                SelectResult[i].transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", answer_index);
            }
            else
            {
                SelectResult[i].transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", selectRes[i]);
            }
        }
    }

    //选项结果，得到一个不包含目标值的随机数
    List<int> GetRandomWithoutSpecNum(int minNum, int maxNum, int ResultCount, int SpecNum)
    {
        // Works like GetRandom but rejects SpecNum. At least ResultCount values other than SpecNum
        // must exist in the range; here 4 are drawn from 24.
        var result = new List<int>();
        int nRandom = 0;
        for (int i = 0; result.Count < ResultCount; i++)
        {
            nRandom = UnityEngine.Random.Range(minNum, maxNum);
            if ((nRandom != SpecNum) && (!result.Contains(nRandom)))
            {
                result.Add(nRandom);
            }

        }
        return result;
    }
    /// <summary>
    /// Collects ResultCount distinct values from minNum up to but not including maxNum, in draw
    /// order.
    /// </summary>
    List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        var result = new List<int>();
        int nRandom = 0;
        for (int i = 0; result.Count < ResultCount; i++)
        {
            nRandom = UnityEngine.Random.Range(minNum, maxNum);
            if (!result.Contains(nRandom))
                result.Add(nRandom);
        }
        return result;
    }
    /// <summary>
    /// Returns the index of the first largest value, or 0 for a list with zero or one elements.
    /// </summary>
    int GetMaxIndex(List<int> input)
    {
        int maxIndex = 0;
        if (input.Count <= 1)
        {
            return maxIndex;
        }
        else
        {
            for (int i = 1; i < input.Count; i++)
            {
                if (input[maxIndex] < input[i])
                    maxIndex = i;
            }
        }
        return maxIndex;
    }
}
