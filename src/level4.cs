/*
 * Runs a one-minute round comparing two 5x5 grids of cards, each showing a shape of five or six
 * face-up cells, where the player answers whether both are the same shape. ShowGame builds the 50
 * cards once, then InitCardList picks shapes and rotations and ShowCardArray turns the matching
 * cards face up; later rounds repeat only those two steps. ClickAction stores the answer and
 * Update scores it on the next frame, dealing a new pair when right and flagging a five-second
 * penalty for ShowClock when wrong. At zero, ShowGameOver saves new bests and loads the gameover
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class level4 : MonoBehaviour {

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
    /// Prefab instantiated 50 times; it must carry Card, Image and Button components.
    /// </summary>
    public GameObject CardPre;

    public Transform CardsView1;
    public Transform CardsView2;


    /// <summary>
    /// Cards of the left and right grids; list index equals the Card id, and rotate reads cell i as
    /// row i / 5, column i % 5.
    /// </summary>
    private List<GameObject> CardObjs1;
    private List<GameObject> CardObjs2;

    /// <summary>
    /// Cell indices of the face-up cards; rotate replaces these lists but keeps their count, so
    /// InitCardList can overwrite them by index.
    /// </summary>
    List<int> cardList5Left = new List<int> { 0, 0, 0, 0, 0 };
    List<int> cardList5Right = new List<int> { 0, 0, 0, 0, 0 };

    List<int> cardList6Left = new List<int> { 0, 0, 0, 0, 0, 0 };
    List<int> cardList6Right = new List<int> { 0, 0, 0, 0, 0, 0 };

    /// <summary>
    /// Six shapes of five cells and ten of six, as cell indices on the 5x5 grid; InitCardList picks
    /// a row and may rotate it.
    /// </summary>
    int[,] cardListArray5 = new int[6, 5] { {7,8,11,12,17},{6,7,12,13,17},{8,9,11,12,13},{11,12,13,18,19},{6,7,12,17,18},{7,8,12,16,17} };
    int[,] cardListArray6 = new int[10,6] { {2, 3, 6, 7, 12, 17 },{ 1, 2, 7, 8, 12, 17 }, {2, 3, 7, 11, 12, 17 },
                                             {1, 2, 7, 12, 13, 17 }, {2, 7, 8, 11, 12, 17 },
                                             {2, 6, 7, 12, 13, 17 },{2, 3, 7, 11, 12, 16 },
                                              {1, 2, 7, 12, 13, 18 },{2, 3, 6, 7, 11, 16 },
                                             {1, 2, 7, 8, 13, 18 } };

    /// <summary>
    /// 0 draws from cardListArray5, 1 from cardListArray6; chosen anew each round.
    /// </summary>
    int useSixMino;

    void Start()
    {
        PublicValue.level = 4;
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
                    // Five-second penalty; the red clock and show2sec last until the next 0.04 s
                    // tick.
                    totalTime -= 5f;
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
    /// Writes this round's result into PublicValue and saves score or stars only when they beat the
    /// stored best for slot 4.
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
    /// Stars at 20, 25 and 30 points, one level per check.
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
            // The id is the player's answer and is compared with answer_index, where 1 means the
            // same shape on both sides.
            choose_index = id;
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
            // A wrong answer keeps the same pair on screen; only a right one deals new shapes.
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
    /// Makes 25 cards per grid with ids 0 to 24, face down and not clickable, parented to their
    /// view; called once, from ShowGame.
    /// </summary>
    void InitCardArray()
    {

        CardObjs1 = new List<GameObject>();
        for (int i = 0; i < 25; i++)
        {
            GameObject obj = Instantiate(CardPre);
            obj.GetComponent<Card>().InitCard(i,0);
            CardObjs1.Add(obj);
        }
        for (int i = 0; i < CardObjs1.Count; i++)
        {
            GameObject obj = CardObjs1[i];
            // Setting parent keeps the world transform, so local position and scale are reset
            // right after.
            obj.transform.parent = CardsView1;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }

        CardObjs2 = new List<GameObject>();
        for (int i = 0; i < 25; i++)
        {
            GameObject obj = Instantiate(CardPre);
            obj.GetComponent<Card>().InitCard(i,0);
            CardObjs2.Add(obj);
        }
        for (int i = 0; i < CardObjs2.Count; i++)
        {
            GameObject obj = CardObjs2[i];
            obj.transform.parent = CardsView2;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Turns each card face up if its index is in the current shape list, face down otherwise;
    /// passing the loop index keeps SetCard's id check satisfied.
    /// </summary>
    void ShowCardArray()
    {
        for (int i = 0; i < CardObjs1.Count; i++)
        {
            Card card = CardObjs1[i].GetComponent<Card>();
            if (useSixMino == 0)
            {
                if (cardList5Left.Contains(i))
                {
                    card.SetCard(i, 1);
                }
                else
                {
                    card.SetCard(i, 0);
                }
            }
            else
            {
                if (cardList6Left.Contains(i))
                {
                    card.SetCard(i, 1);
                }
                else
                {
                    card.SetCard(i, 0);
                }
            }
        }

        for (int i = 0; i < CardObjs2.Count; i++)
        {
            Card card = CardObjs2[i].GetComponent<Card>();
            if (useSixMino == 0)
            {
                if (cardList5Right.Contains(i))
                {
                    card.SetCard(i, 1);
                }
                else
                {
                    card.SetCard(i, 0);
                }
            }
            else
            {
                if (cardList6Right.Contains(i))
                {
                    card.SetCard(i, 1);
                }
                else
                {
                    card.SetCard(i, 0);
                }
            }
        }
    }

    /// <summary>
    /// Turns the cell set a quarter-turn clockwise on a rank x rank grid: cell i at row i / rank,
    /// column i % rank moves to row i % rank, column rank - 1 - i / rank. With rank 5, cell 7 (row
    /// 1, column 2) becomes 2 * 5 + 3 = 13; the result comes back in ascending order.
    /// </summary>
    List<int> rotate(List<int> cells, int rank)
    {
        List<int> grid = new List<int>();
        List<int> turnedGrid = new List<int>();
        List<int> turnedCells = new List<int>();
        //任意选定一个顺序，将二维数组化为一维数组，为方便运算
        for (int i = 0; i < rank * rank; i++)
        {
            // Cells outside 0 to rank * rank - 1 are dropped, and duplicates collapse into one.
            if (cells.Contains(i))
            {
                grid.Add(1);
            }
            else
            {
                grid.Add(0);
            }

            turnedGrid.Add(0);
        }
        //转换算法
        for (int i = 0; i < rank * rank; i++)
        {
            turnedGrid[(i % rank) * rank + (rank - (i / rank) - 1)] = grid[i];
        }

        //最后，进行一个逆运算，将一位数组再化为二维数组
        for (int i = 0; i < rank * rank; i++)
        {
            if (turnedGrid[i] != 0)
            {
                turnedCells.Add(i);
            }
        }
        return turnedCells;
    }

    void InitCardList()
    {

        // 1 means both sides use the same table row, 0 means different rows; the player's click is
        // compared with this.
        answer_index = UnityEngine.Random.Range(0, 2);
        useSixMino = UnityEngine.Random.Range(0, 2);

        Debug.Log(string.Format("isSame {0} useSixMino {1}", answer_index, useSixMino));
        if (useSixMino == 0)
        {
            int arrayCount = 6;


            int idxLeft = UnityEngine.Random.Range(0, arrayCount);
            int idxRight = idxLeft;
            for (int i = 0; i < 5; i++)
            {
                cardList5Left[i] = cardListArray5[idxLeft, i];
            }

            //随机给定随机数, 0,1,2,3
            int rotateActionLeft = UnityEngine.Random.Range(0, 4);
            // Zero to three quarter-turns; four would bring the shape back to its start.
            for (int i = 0; i < rotateActionLeft; i++)
            {
                cardList5Left = rotate(cardList5Left, 5);
            }

            //确定右侧不同或相同
            if (answer_index != 1)
            {
                // For a different answer the right row is a neighbor of the left: the draw covers
                // idxLeft - 1 to idxLeft + 1, clipped to the table, and repeats until it leaves
                // idxLeft. E.g. idxLeft 0 gives Range(0, 2), so idxRight ends as 1; idxLeft 5 of 6
                // gives Range(4, 6), so it ends as 4.
                while (idxRight == idxLeft)
                {
                    int MAXValue = idxLeft + 2 > arrayCount ? arrayCount : idxLeft + 2;
                    idxRight = UnityEngine.Random.Range(idxLeft - 1 < 0 ? 0 : idxLeft - 1, MAXValue);
                }
            }

            for (int i = 0; i < 5; i++)
            {
                cardList5Right[i] = cardListArray5[idxRight, i];
            }

            int rotateActionRight = UnityEngine.Random.Range(0, 4);
            // The right shape is turned by a different number of quarter-turns than the left.
            while (rotateActionRight == rotateActionLeft)
            {
                rotateActionRight = UnityEngine.Random.Range(0, 4);
            }
            for (int i = 0; i < rotateActionRight; i++)
            {
                cardList5Right = rotate(cardList5Right, 5);
            }

            Debug.Log(string.Format("idxLeft {0} idxRight {1} rotateActionLeft {2} rotateActionRight {3}", idxLeft, idxRight, rotateActionLeft, rotateActionRight));

        }
        else
        {
            int arrayCount = 10;


            // Same steps as the five-cell branch, on the ten six-cell rows; rotate still uses rank
            // 5 because the grid stays 5x5.
            int idxLeft = UnityEngine.Random.Range(0, arrayCount);
            int idxRight = idxLeft;
            for (int i = 0; i < 6; i++)
            {
                cardList6Left[i] = cardListArray6[idxLeft, i];
            }

            //随机给定随机数, 0,1,2,3
            int rotateActionLeft = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < rotateActionLeft; i++)
            {
                cardList6Left = rotate(cardList6Left, 5);
            }

            //确定右侧不同或相同
            if (answer_index != 1)
            {
                while (idxRight == idxLeft)
                {
                    int MAXValue = idxLeft + 2 > arrayCount ? arrayCount : idxLeft + 2;
                    idxRight = UnityEngine.Random.Range(idxLeft - 1 < 0 ? 0 : idxLeft - 1, MAXValue);
                }
            }

            for (int i = 0; i < 6; i++)
            {
                cardList6Right[i] = cardListArray6[idxRight, i];
            }

            int rotateActionRight = UnityEngine.Random.Range(0, 4);
            while (rotateActionRight == rotateActionLeft)
            {
                rotateActionRight = UnityEngine.Random.Range(0, 4);
            }
            for (int i = 0; i < rotateActionRight; i++)
            {
                cardList6Right = rotate(cardList6Right, 5);
            }

            Debug.Log(string.Format("idxLeft {0} idxRight {1} rotateActionLeft {2} rotateActionRight {3}", idxLeft, idxRight, rotateActionLeft, rotateActionRight));

        }

    }

    /// <summary>
    /// Deals a new round on the existing cards without creating new ones.
    /// </summary>
    void UpdateShowGame()
    {
        InitCardList();
        ShowCardArray();
    }

    /// <summary>
    /// InitCardArray must come first because ShowCardArray walks CardObjs1 and CardObjs2.
    /// </summary>
    void ShowGame()
    {
        InitCardArray();
        InitCardList();
        ShowCardArray();
    }

}
