/*
 * Runs a one-minute round in which sixteen numbers are shown and the player must click the single
 * one taken from zhishu, which holds the 25 primes below 100. ShowGame fills randomList and the
 * page texts, ClickAction maps a clicked slot to its number, and Update scores it on the next
 * frame. A right pick scores and deals a new board; a wrong pick keeps the board and costs two
 * seconds through a flag ShowClock consumes. At zero, ShowGameOver saves new bests and loads the
 * gameover scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class level3 : MonoBehaviour {

    float totalTime = 60f;
    public Image titleImg;

    //是否开始倒计时
    bool isStartClock;
    bool isGameOver;
    
    //时间相关属性
    bool errorClock;
    public Text clockText;
    public Image clockImg;
    public Text show2sec;

    //星数
    public Image showStarLevel;
    public Sprite[] starLevelImg = new Sprite[4];

    private int scoreCount;
    private int starCount;
    private int answer_index;
    private int choose_index;
    private bool isClick;
    /// <summary>
    /// Static because the page field initializer uses it, and instance field initializers cannot
    /// read instance fields; the board holds maxNum + 1 numbers.
    /// </summary>
    static int maxNum = 15;
    int startNum = 2;
    /// <summary>
    /// Exclusive upper bound of the draw, so values run from 2 to 99.
    /// </summary>
    int endNum = 100;

    List<int> randomList;
    List<int> zhishu = new List<int>() { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29,31,37,41,43,47, 53,59,61,67,71,73,79,83,89,97 };
    /// <summary>
    /// Slot i displays randomList[i], so the button for slot i must pass i to ClickAction.
    /// </summary>
    public Text[] page = new Text[maxNum+1];

    void Start()
    {
        PublicValue.level = 3;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    /// <summary>
    /// Never loops in practice mode; otherwise subtracts real elapsed time each tick once the first
    /// click starts the clock.
    /// </summary>
    IEnumerator ShowClock()
    {

        yield return new WaitForSeconds(0.01f);
        float lastTick = Time.time;
        while (!PublicValue.practiceMode)
        {

            if (isStartClock)
            {

                if (errorClock)
                {
                    // A wrong pick costs two seconds, and the red clock with show2sec lasts until
                    // the next 0.04 s tick.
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
            yield return new WaitForSeconds(0.04f);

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
    /// Saves score or stars only when they beat the stored best in slot 3 of PublicValue's arrays.
    /// </summary>
    void ShowGameOver()
    {
        isGameOver = true;
        PublicValue.score_tmp = scoreCount;
        PublicValue.star_tmp = starCount;

        if (PublicValue.score[PublicValue.level] < scoreCount)
        {
            PublicValue.score[PublicValue.level] = scoreCount;
            int[] intArray = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                intArray[i] = PublicValue.score[i];
            }
            PlayerPrefsX.SetIntArray("Score", intArray);
        }

        if (PublicValue.star[PublicValue.level] < starCount)
        {
            PublicValue.star[PublicValue.level] = starCount;
            int[] intArray = new int[PublicValue.MaxLevel];
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                intArray[i] = PublicValue.star[i];
            }
            PlayerPrefsX.SetIntArray("Star", intArray);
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
    /// Stars come at scores 10, 15 and 20, one level at a time.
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
        scoreCount++;
    }

    public void ClickAction(int id)
    {
        if (isGameOver)
        {
            return;
        }
        if (!isClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }
            isClick = true;
            // Records the number shown in the clicked slot; the first click also starts the clock
            // and hides the title.
            choose_index = randomList[id];
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))//点击返回
        {
            SceneManager.LoadScene("SelectLevel");
        }
        if (isClick)
        {
            // Only a correct pick deals a new board; after a wrong one the same numbers stay so
            // the player can try again.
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

    void UpdateShowGame()
    {
        ShowGame();
    }

    void ShowGame()
    {

        // Fifteen distinct values outside zhishu, then one prime is appended and swapped with a
        // random slot p (possibly itself), e.g. p = 3 moves the prime to slot 3 and the old slot-3
        // number to the end.
        randomList = GetRandom(startNum, endNum, maxNum);
        answer_index = zhishu[UnityEngine.Random.Range(0, zhishu.Count)];

        randomList.Add(answer_index);
        int p = UnityEngine.Random.Range(0, randomList.Count);
        int pp = randomList[randomList.Count - 1];
        randomList[randomList.Count - 1] = randomList[p];
        randomList[p] = pp;
        for (int i = 0; i < randomList.Count; i++)
        {
            page[i].text = randomList[i].ToString();
        }

    }

    /// <summary>
    /// Skips repeats and any value in zhishu; 2 to 99 holds 73 such values, so asking for up to 73
    /// can finish.
    /// </summary>
    List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        //用于存储，返回的随机数
        List<int> list = new List<int>();
        //记录生产的索引值
        int index = 0;
        //在一定范围内，生成若干个不重复的随机数
        while (list.Count < ResultCount)
        {
            index = UnityEngine.Random.Range(minNum, maxNum);
            if (!list.Contains(index) && !zhishu.Contains(index))
            {
                list.Add(index);
            }
        }

        return list;
    }

}
