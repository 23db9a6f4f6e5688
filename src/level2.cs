/*
 * Runs a one-minute round where a color name is drawn in some ink color and the player clicks when
 * the name matches its ink. ClickAction only raises a flag; Update scores it on the next frame and
 * draws a new word, while FixedUpdate expires a word that is let pass. Right clicks add points and
 * stars, wrong ones cost five seconds through a flag that ShowClock consumes. At zero,
 * ShowGameOver saves new bests and loads the gameover scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class level2 : MonoBehaviour {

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
    /// <summary>
    /// 1 when the shown word's name and ink color match, 0 otherwise; choose_index is compared
    /// against it.
    /// </summary>
    private int answer_index;
    private int choose_index;
    private bool isClick;
    /// <summary>
    /// FixedUpdate steps a word stays before it expires without score or penalty; ResetWordTime
    /// restores 50.
    /// </summary>
    private int wordTimeCount = 50;
    public Button word;
    public Text wordText;
    private bool wordTimeOver;
    private int maxColorNum = 9;
    /// <summary>
    /// Names and hex colors are paired by index, and maxColorNum must equal their length because
    /// indices are drawn from 0 to maxColorNum - 1.
    /// </summary>
    string[] optionColorText = { "红色", "粉红色", "橙色", "黄色", "绿色", "蓝色", "黑色", "灰色", "棕色" };
    string[] optionColorCode = {"#FF0000", "#FFB6C1", "#FFA500", "#FFFF00", "#008000",
                             "#0000FF", "#000000", "#A9A9A9", "#A0522D" };

    List<int> randomList;
    int lastChooseText;

    void Start()
    {
        PublicValue.level = 2;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    /// <summary>
    /// Countdown that runs only outside practice mode, so practice rounds have no time limit. Each
    /// tick removes the time since the last one, so totalTime tracks real seconds once the first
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
                    // A wrong click costs five seconds and turns the clock red with show2sec
                    // visible until the next 0.04 s tick.
                    totalTime -= 5f;
                    clockImg.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
                    show2sec.GetComponent<Text>().enabled = true;
                    errorClock = false;
                }

                // Subtracts the real time since the last tick; lastTick also advances while the
                // clock is idle, so the wait before the first click is not charged.
                totalTime -= Time.time - lastTick;
                if (totalTime < 0f)
                {
                    totalTime = 0f;
                    ShowGameOver();
                }

            }
            lastTick = Time.time;
            yield return new WaitForSeconds(0.04f);

            // The untouched 60 and the clamped 0 print as whole numbers, anything else with two
            // decimals, e.g. 57.3 becomes 57.30.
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
    /// Copies this round's score and stars into PublicValue for the gameover scene; only when one
    /// beats the stored best for slot 2 is that slot rewritten and the whole MaxLevel-long array
    /// saved through PlayerPrefsX.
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
    /// Called after every point; each check needs the star below it, so stars arrive one at a time
    /// at scores 20, 25 and 30.
    /// </summary>
    void UpdateStarCount()
    {
        if (scoreCount >= 20 && starCount == 0)
        {
            starCount = 1;
            SoundAction.instance.PlayStarAudio();
        }

        if (scoreCount >= 25 && starCount == 1)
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

    /// <summary>
    /// The id is ignored: any click claims the name matches its color. The first click starts the
    /// clock and hides the title; isClick blocks further clicks until Update handles this one.
    /// </summary>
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
            choose_index = 1;
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))//点击返回
        {
            SceneManager.LoadScene("SelectLevel");
        }
        // A handled click always draws a new word and restarts the word timer, whether it scored
        // or cost time.
        if (isClick)
        {
            if (choose_index == answer_index)
            {
                SoundAction.instance.PlayClickAudio();
                UpdateScoreCount();
                UpdateStarCount();
            }
            else
            {
                SoundAction.instance.PlayErrorAudio();
                UpdateErrorClock();
            }
            UpdateShowGame();
            isClick = false;
            ResetWordTime();
        }
        if (wordTimeOver)
        {
            UpdateShowGame();
            ResetWordTime();
        }
    }

    /// <summary>
    /// Counts only after the clock starts; at Unity's default 0.02 s fixed step, 50 steps give
    /// about one second per word.
    /// </summary>
    void UpdateWordTime()
    {
        if (isStartClock)
        {
            wordTimeCount -= 1;
            if (wordTimeCount <= 0)
            {
                wordTimeOver = true;
            }
        }
    }

    void ResetWordTime()
    {
        wordTimeCount = 50;
        wordTimeOver = false;
    }

    void FixedUpdate()
    {
        UpdateWordTime();
    }

    void UpdateShowGame()
    {
        int selectNum = 2;
        randomList = GetRandom(0, maxColorNum, selectNum);
        // Redraws until the name differs from the previous one; the ink is then either the name's
        // own color or the other drawn one, with even odds.
        while (lastChooseText == randomList[0])
        {
            randomList = GetRandom(0, maxColorNum, selectNum);
        }
        lastChooseText = randomList[0];

        int posId = randomList[0];
        int colorId = randomList[UnityEngine.Random.Range(0, selectNum)];

        string text = "<color=" + optionColorCode[colorId] + ">" + optionColorText[posId] + "</color>";
        wordText.GetComponent<Text>().text = text;
        if (posId == colorId)
        {
            answer_index = 1;
            choose_index = 0;
        }
        else
        {
            answer_index = 0;
            choose_index = 0;
        }
    }

    /// <summary>
    /// With one index drawn, colorId equals posId, so the first word always shows its name in its
    /// own color and answer_index is 1.
    /// </summary>
    void ShowGame()
    {
        int selectNum = 1;
        randomList = GetRandom(0, maxColorNum, selectNum);

        int posId = randomList[0];
        int colorId = randomList[UnityEngine.Random.Range(0, selectNum)];

        //根据字与颜色id，获取两种随机颜色
        string text = "<color=" + optionColorCode[colorId] + ">" + optionColorText[posId] + "</color>";
        wordText.GetComponent<Text>().text = text;

        answer_index = 1;
        
        lastChooseText = randomList[0];
    }

    /// <summary>
    /// Collects ResultCount distinct values in [minNum, maxNum), since the int Range excludes its
    /// upper bound; ResultCount must not exceed maxNum - minNum or the loop cannot end.
    /// </summary>
    List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {
        //用于存储，返回的随机数
        List<int> list = new List<int>();
        //记录生产的索引值
        int index = 0;
        int count = 0;
        //在一定范围内，生成若干个不重复的随机数
        while (list.Count < ResultCount)
        {
            index = UnityEngine.Random.Range(minNum, maxNum);
            if (!list.Contains(index))
            {
                list.Add(index);
            }
            count += 1;
        }

        return list;
    }

}
