/*
 * Runs a timed word-chain puzzle on a 9×9 grid of cell objects. Start keeps the five-character
 * lines of a text asset as the word list, builds a puzzle with ShowGame, then starts the clock and
 * star coroutines. ShowGame picks one of 17 layouts and chains six words so that each blanked
 * letter of one word is a given letter of the next. It draws the words on the grid and deals the
 * five missing letters onto the answer buttons in random order. ClickAction only records a pick;
 * Update judges it against the current blank, scoring and redrawing on a hit or flagging a
 * 2-second penalty for ShowClock on a miss. When time reaches zero, ShowGameOver saves the best
 * score and stars and loads the gameover scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class level13 : MonoBehaviour
{
    public Image titleImg;

    /// <summary>
    /// Seconds left. It counts down from 60 only after the first accepted click, and it is clamped
    /// to 0 when the game ends.
    /// </summary>
    private float totalTime = 60f;
    /// <summary>
    /// Set by the first accepted click. ShowClock takes time off only while this is true.
    /// </summary>
    private bool isStartClock = false;
    private bool isGameOver = false;
    /// <summary>
    /// Penalty flag. A wrong answer raises it, and ShowClock clears it on its next tick after
    /// taking 2 s off.
    /// </summary>
    private bool errorClock = false;
    public Text clockText;
    public Image clockImg;
    public Text show2sec;

    //三星等级
    public Sprite[] starLevelImg = new Sprite[4];
    public Image showStarLevel;
    /// <summary>
    /// Correct answers in this run. Each hit adds one, and reaching 40, 50 and 60 earns the first,
    /// second and third star.
    /// </summary>
    private int scoreCount = 0;
    private int starCount = 0;

    //窗格子
    private int row = 9;
    /// <summary>
    /// Grid cells in row-major order, so the cell at column x, row y is names[y * row + x]. Each
    /// cell has a Text child for its letter and an "Image" child used as the highlight.
    /// </summary>
    public GameObject[] names = new GameObject[9 * 9];

    //选择结果
    private int choose_index = 0;
    /// <summary>
    /// Pending-pick flag. ClickAction sets it and Update clears it once the pick is judged, so
    /// later clicks are ignored until then.
    /// </summary>
    private bool isClick = false;
    public Text[] answerText = new Text[5];
    public GameObject[] answerButton = new GameObject[5];

    [Header("读取文本文件")]
    public TextAsset wordFile;
    /// <summary>
    /// Candidate words. Only lines of exactly five characters are kept, and only the first four
    /// characters of each are placed on the grid.
    /// </summary>
    private List<string> textList = new List<string>();

    /// <summary>
    /// Indices into textList of the six chained words. A value of -1 means the word is not chosen
    /// yet, and FindNextWord skips such entries when checking for repeats.
    /// </summary>
    int[] selectWordIndex = new int[] { -1, -1, -1, -1, -1, -1 };
    /// <summary>
    /// The five blanked letters, one for each word except the last. answerOfWord[i] is the letter
    /// taken from word i at answerIndex[i].
    /// </summary>
    string[] answerOfWord = new string[] { "", "", "", "", "" };

    /// <summary>
    /// For link i, this is the position in word i+1 that must equal answerOfWord[i]. These starting
    /// values are the same as layout 0 in ChooseType.
    /// </summary>
    int[] connectIndex = new int[] { 1, 1, 3, 0, 0 };

    /// <summary>
    /// Position in word i that is blanked on the grid and becomes that word's answer.
    /// </summary>
    int[] answerIndex = new int[] { 3, 3, 3, 0, 3 };
    //显示的方向
    //0:右  1:下
    int[] dir = new int[] { 1, 0, 1, 0, 1, 0 };
    //显示的xy坐标，一共6个，左上角开始
    int[,] xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 2, 5 }, { 2, 5 }, { 2, 8 } };





    // Use this for initialization
    void Start()
    {
        PublicValue.level = 13;
        // Must run before ShowGame, which picks its words from textList.
        GetTextFromFile(wordFile);
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    void GetTextFromFile(TextAsset file)
    {
        textList.Clear();
        string fileText = file.text;
        string[] text = fileText.Split('\n'); //根据换行符分割成单词数组
        foreach (string li in text)
        {
            if (li.Length == 5)
                textList.Add(li);
        }
        Debug.Log(string.Format("num of words are {0}", textList.Count));
    }
    /// <summary>
    /// Runs only outside practice mode. Once the first answer is clicked, each pass takes the time
    /// since the last off the clock, plus 2 s after a wrong answer. The red tint and the 2-second
    /// label are set before the wait and cleared after it, so they show for one tick.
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

            // Exactly 60 or exactly 0 is shown with no decimals. Any other value is shown with
            // two, e.g. 59.96.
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
    /// Hands this run's score and stars to the gameover scene through PublicValue. The saved best
    /// for this level is raised only when it is beaten, and then the whole per-level array of
    /// MaxLevel entries is written back through PlayerPrefsX.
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
    /// Every 0.1 s, shows the sprite that matches starCount. A count outside 0 to 3 leaves the
    /// sprite unchanged.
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
    /// The checks run in order, so one call can climb through every threshold already met, playing
    /// the star sound once per step. Since each hit adds one point, stars normally arrive at the
    /// 40th, 50th and 60th correct answer.
    /// </summary>
    void UpdateStarCount()
    {
        if (scoreCount >= 40 && starCount == 0)
        {
            starCount = 1;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 50 && starCount == 1)
        {
            starCount = 2;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 60 && starCount == 2)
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
    /// Takes the index of an answer button. It is ignored after game over or while an earlier pick
    /// is still unjudged. The first accepted pick starts the clock and hides the title image.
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
        }
    }
    void Update()
    {
        //单击回退键
        if (Input.GetKey(KeyCode.Escape))
        {
            // Holding Escape returns to level selection.
            SceneManager.LoadScene("SelectLevel");
        }
        if (isClick)
        {
            Debug.Log(string.Format("choose_index={0}", choose_index));
            Debug.Log("you choose " + answerText[choose_index].text);
            Debug.Log("answer is  " + answerOfWord[completeIndex]);
            // The buttons are compared by their letter, so any button showing the same letter as
            // the current blank also counts as correct.
            if (answerText[choose_index].text == answerOfWord[completeIndex])
            {
                SoundAction.instance.PlayClickAudio();
                UpdateScoreCount();
                UpdateStarCount();
                // A correct button is hidden so it cannot be picked again. UpdateShowGame shows
                // all five again once the puzzle is finished.
                answerButton[choose_index].SetActive(false);
                completeIndex++;
                UpdateShowGame();
            }
            else
            {
                SoundAction.instance.PlayErrorAudio();
                // A miss leaves the score unchanged. The 2 s penalty is applied on ShowClock's
                // next tick.
                UpdateErrorClock();
            }
            isClick = false;
        }

    }

    //已解决单词数量
    int completeIndex = 0;

    //已解决的重新高亮
    void UpdateShowGame()
    {
        // Redraws each solved word with all four letters (answer -1), which fills its blank with
        // the answer. The shared cell gets the same letter, because the next word was chosen to
        // have that letter at its linking position. The highlight on each solved blank is then
        // switched off.
        for (int i = 0; i < completeIndex; i++)
        {
            ShowOneWord(textList[selectWordIndex[i]], xyIndex[i, 0], xyIndex[i, 1], dir[i], -1);
            HighlightWord(xyIndex[i, 0] + (dir[i] > 0 ? 0 : answerIndex[i]), xyIndex[i, 1] + (dir[i] > 0 ? answerIndex[i] : 0), 0);
        }

        // Highlights the next blank. Its cell is the word's start shifted by answerIndex along x
        // for a word going right, or along y for a word going down. In layout 0, word 1 starts at
        // (2,3) going right with answerIndex 3, so cell (5,3) lights up.
        if (completeIndex < 5)
            HighlightWord(xyIndex[completeIndex, 0] + (dir[completeIndex] > 0 ? 0 : answerIndex[completeIndex]), xyIndex[completeIndex, 1] + (dir[completeIndex] > 0 ? answerIndex[completeIndex] : 0), 1);
        else
        {
            // All five blanks are solved: the buttons come back, the counter resets and a fresh
            // puzzle is dealt.
            for (int j = 0; j < 5; j++)
                answerButton[j].SetActive(true);

            completeIndex = 0;
            //随机换新的各个窗口显示；
            ShowGame();
        }
    }

    void ClearAllNames()
    {
        // Hides every cell and its highlight so the next layout starts from an empty grid.
        for (int i = 0; i < row * row; i++)
        {
            names[i].SetActive(false);
            names[i].transform.Find("Image").GetComponent<Image>().enabled = false;
        }
    }
    void HighlightWord(int x, int y, int op)
    {
        Debug.Log(string.Format("HighlightWord x={0} y={1}", x, y));
        // This is the cell at column x, row y. op 1 shows its highlight; any other value hides it.
        Image image = names[y * row + x].transform.Find("Image").GetComponent<Image>();
        if (op == 1)
            image.enabled = true;
        else
            image.enabled = false;
    }
    /// <summary>
    ///  把单词显示到格子里
    /// </summary>
    /// <param name="word"> //单词</param>
    /// <param name="x">格子的横坐标</param>
    /// <param name="y">格子的纵坐标</param>
    /// <param name="dir">显示方向，0：右边，1：下边</param>
    /// <param name="answer"></param>
    /// <returns></returns>
    bool ShowOneWord(string word, int x, int y, int dir, int answer)
    {
        Debug.Log(word + string.Format(" x={0} y={1} dir={2} answer={3}", x, y, dir, answer));
        // Returns false without drawing when x + 3 (for a word going right) or y + 3 (for a word
        // going down) exceeds row.
        if (dir == 0 && x + 3 > row)
        {
            return false;
        }
        if (dir == 1 && y + 3 > row)
        {
            return false;
        }

        // Splits the first four characters into one-letter strings. An answer position of 0 to 3
        // empties that one letter so its cell shows blank.
        string[] ch = new string[] { word.Substring(0, 1), word.Substring(1, 1), word.Substring(2, 1), word.Substring(3, 1) };
        //选的那个留着做高亮显示
        if (answer >= 0)
            ch[answer] = "";

        // Direction 0 fills four cells to the right of (x, y), and direction 1 fills four cells
        // downward. Any other direction draws nothing and returns true.
        if (dir == 0)
        {
            names[y * row + x].GetComponentInChildren<Text>().text = ch[0];
            names[y * row + x + 1].GetComponentInChildren<Text>().text = ch[1];
            names[y * row + x + 2].GetComponentInChildren<Text>().text = ch[2];
            names[y * row + x + 3].GetComponentInChildren<Text>().text = ch[3];
            names[y * row + x].SetActive(true);
            names[y * row + x + 1].SetActive(true);
            names[y * row + x + 2].SetActive(true);
            names[y * row + x + 3].SetActive(true);
        }
        else if (dir == 1)
        {
            names[y * row + x].GetComponentInChildren<Text>().text = ch[0];
            names[(y + 1) * row + x].GetComponentInChildren<Text>().text = ch[1];
            names[(y + 2) * row + x].GetComponentInChildren<Text>().text = ch[2];
            names[(y + 3) * row + x].GetComponentInChildren<Text>().text = ch[3];

            names[y * row + x].SetActive(true);
            names[(y + 1) * row + x].SetActive(true);
            names[(y + 2) * row + x].SetActive(true);
            names[(y + 3) * row + x].SetActive(true);
        }

        return true;
    }
    //在单词表里找下一个单词
    int FindNextWord(string name, int startIndex, int subStringIndex)
    {
        // Scans textList from startIndex and returns the first word whose character at
        // subStringIndex equals name and that is not already selected. It returns -1 if there is
        // none. ShowGame always passes 0, so the earliest match in file order wins.
        int res = -1;
        for (int i = startIndex; i < textList.Count; i++)
        {
            string ch = textList[i];
            if (name == ch.Substring(subStringIndex, 1))
            {
                int find = 0;
                // Repeats are detected by text, so a word listed twice in the file still counts as
                // already used.
                for (int j = 0; j < 6; j++)
                {
                    if (selectWordIndex[j] >= 0)
                    {
                        if (textList[selectWordIndex[j]] == ch)
                            find = 1;
                    }
                }
                if (find == 0)
                {
                    res = i;
                    return res;
                }
            }
        }

        return res;
    }
    /// <summary>
    /// 5个答案
    /// </summary>
    void ShowAnswerText()
    {
        List<int> randomList;

        // GetRandom(0, 5, 5) returns a shuffle of 0 to 4, and answer i goes on button
        // randomList[i]. For example, [2,0,4,1,3] puts the first answer on button 2.
        randomList = GetRandom(0, 5, 5);
        for (int i = 0; i < 5; i++)
        {
            answerText[randomList[i]].text = answerOfWord[i];
        }


    }
    /// <summary>
    /// Loads one of 17 preset layouts (0 to 16) into connectIndex, answerIndex, dir and xyIndex;
    /// any other type leaves the current layout unchanged. In layout 0, word 0 runs down from (3,0)
    /// and blanks index 3 at (3,3). That cell is index 1 of word 1, which runs right from (2,3),
    /// matching connectIndex[0] = 1.
    /// </summary>
    void ChooseType(int type)
    {
        if (type == 0)
        {
            connectIndex = new int[] { 1, 1, 3, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 2, 5 }, { 2, 5 }, { 2, 8 } };
        }
        else if (type == 1)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 3, 5 }, { 3, 5 }, { 3, 8 } };
        }
        else if (type == 2)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 1 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 3, 5 }, { 3, 5 }, { 2, 8 } };
        }
        else if (type == 3)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 2 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 3, 5 }, { 3, 5 }, { 1, 8 } };
        }
        else if (type == 4)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 3 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 3, 5 }, { 3, 5 }, { 0, 8 } };
        }
        else if (type == 5)
        {
            connectIndex = new int[] { 1, 1, 3, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 1, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 3, 0 }, { 2, 3 }, { 5, 2 }, { 2, 5 }, { 3, 5 }, { 3, 8 } };
        }
        else if (type == 6)
        {
            connectIndex = new int[] { 0, 1, 3, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 1, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 2, 0 }, { 2, 3 }, { 5, 2 }, { 2, 5 }, { 3, 5 }, { 3, 8 } };
        }
        else if (type == 7)
        {
            connectIndex = new int[] { 0, 0, 3, 0, 0 };
            answerIndex = new int[] { 3, 3, 2, 1, 3 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 2, 0 }, { 2, 3 }, { 5, 3 }, { 2, 5 }, { 3, 5 }, { 3, 8 } };
        }
        else if (type == 8)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 1 };
            answerIndex = new int[] { 3, 3, 3, 1, 3 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 3 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 4 }, { 8, 3 } };
        }
        else if (type == 9)
        {
            connectIndex = new int[] { 0, 1, 2, 0, 1 };
            answerIndex = new int[] { 3, 3, 3, 1, 3 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 2 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 4 }, { 8, 3 } };
        }
        else if (type == 10)
        {
            connectIndex = new int[] { 0, 1, 2, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 2 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 3 }, { 8, 3 } };
        }
        else if (type == 11)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 1 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 3 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 3 }, { 8, 2 } };
        }
        else if (type == 12)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 0 };
            answerIndex = new int[] { 3, 3, 3, 0, 3 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 3 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 3 }, { 8, 3 } };
        }
        else if (type == 13)
        {
            connectIndex = new int[] { 1, 1, 2, 0, 2 };
            answerIndex = new int[] { 3, 3, 3, 0, 2 };
            dir = new int[] { 0, 1, 0, 1, 0, 1 };
            xyIndex = new int[,] { { 0, 3 }, { 3, 2 }, { 2, 5 }, { 5, 3 }, { 5, 3 }, { 7, 1 } };
        }
        else if (type == 14)
        {
            connectIndex = new int[] { 1, 3, 0, 2, 1 };
            answerIndex = new int[] { 2, 3, 1, 2, 0 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 1, 4 }, { 0, 6 }, { 3, 3 }, { 3, 4 }, { 5, 2 }, { 4, 2 } };
        }
        else if (type == 15)
        {
            connectIndex = new int[] { 1, 3, 0, 2, 0 };
            answerIndex = new int[] { 2, 3, 1, 2, 0 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 1, 4 }, { 0, 6 }, { 3, 3 }, { 3, 4 }, { 5, 2 }, { 5, 2 } };
        }
        else if (type == 16)
        {
            connectIndex = new int[] { 0, 3, 0, 2, 0 };
            answerIndex = new int[] { 2, 3, 1, 2, 0 };
            dir = new int[] { 1, 0, 1, 0, 1, 0 };
            xyIndex = new int[,] { { 0, 4 }, { 0, 6 }, { 3, 3 }, { 3, 4 }, { 5, 2 }, { 5, 2 } };
        }
    }
    //产生一级单词，并匹配二级单词
    void ShowGame()
    {
        //将选中单词全部reset
        for (int i = 0; i < 6; i++)
        {
            selectWordIndex[i] = -1;
        }
        for (int i = 0; i < 5; i++)
        {
            answerOfWord[i] = "";
        }
        ClearAllNames();

        // Random.Range with int bounds excludes the upper bound, so type is 0 to 16, one for each
        // layout in ChooseType.
        int type = UnityEngine.Random.Range(0, 17);
        ChooseType(type);

        bool fruitful = false;
        int item = 0;

        // Builds the chain: a random first word, then for each of the five links the first unused
        // word whose letter at connectIndex matches the previous blank. Any dead end restarts the
        // whole chain with a new random first word, and the loop exits only once all six words are
        // found.
        while (true)
        {
            for (int i = 0; i < 6; i++)
            {
                selectWordIndex[i] = -1;
            }
            for (int i = 0; i < 5; i++)
            {
                answerOfWord[i] = "";
            }


            selectWordIndex[0] = UnityEngine.Random.Range(0, textList.Count);
            answerOfWord[0] = textList[selectWordIndex[0]].Substring(answerIndex[0], 1);

            for (item = 0; item < 5; item++)
            {
                selectWordIndex[item + 1] = FindNextWord(answerOfWord[item], 0, connectIndex[item]);
                if (selectWordIndex[item + 1] < 0)
                    break;
                // The sixth word has no blank, so only words 1 to 4 add letters inside this loop.
                if (item + 1 < 5)
                    answerOfWord[item + 1] = textList[selectWordIndex[item + 1]].Substring(answerIndex[item + 1], 1);
            }

            // item reaches 5 only when no link broke.
            if (item == 5)
                break;
        }
        fruitful = true;

        for (int i = 0; i < 6; i++)
        {
            Debug.Log(textList[selectWordIndex[i]]);
        }

        //开始填到网格里面去
        if (fruitful)
        {
            //先显示最后一个
            ShowOneWord(textList[selectWordIndex[5]], xyIndex[5, 0], xyIndex[5, 1], dir[5], -1);
            // Words are drawn from last to first. Each word's blank is therefore written after the
            // next word has put its linking letter on the shared cell, and the blank overwrites
            // that letter.
            for (int i = 4; i >= 0; i--)
            {
                ShowOneWord(textList[selectWordIndex[i]], xyIndex[i, 0], xyIndex[i, 1], dir[i], answerIndex[i]);  //answerIndex[i]  表示字符串中哪个字母被挖掉
            }


            //高亮显示当前要填的文字
            if (completeIndex < 5)
            {

                HighlightWord(xyIndex[completeIndex, 0] + (dir[completeIndex] > 0 ? 0 : answerIndex[completeIndex]),  //answerIndex[completeIndex]这个字母被挖掉，横向加在x上，竖向加在y上
                    xyIndex[completeIndex, 1] + (dir[completeIndex] > 0 ? answerIndex[completeIndex] : 0), 1);
            }
            // Deals the five blanked letters onto the answer buttons.
            ShowAnswerText();
        }
    }

    /// <summary>
    /// Draws from minNum up to but not including maxNum until ResultCount distinct values are
    /// collected, keeping them in draw order. ResultCount must not exceed maxNum - minNum, or the
    /// loop never ends.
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
}
