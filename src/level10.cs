/*
 * Runs a 60-second memory round on a grid of 56 card slots. Each correct pick adds one more
 * picture from a shuffled order of 50 and redeals every visible picture to new random slots, and
 * the player must click the slot holding the newest picture. Card buttons call ClickAction, which
 * only records the pick; Update judges it on the next frame, advancing the round on a hit or
 * flagging a two-second penalty on a miss. ShowClock applies that penalty and counts down from the
 * first click, and when time runs out ShowGameOver saves best results and loads the gameover
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class level10 : MonoBehaviour
{

    /// <summary>
    /// Seconds left. It only starts falling once the first click sets isStartClock, and each wrong
    /// pick takes 2 off it.
    /// </summary>
    float totalTime = 60;
    public Image titleImg;
    private bool isStartClock = false;
    private bool isGameOver = false;
    /// <summary>
    /// Set by UpdateErrorClock on a miss and cleared by ShowClock after it takes the 2 seconds, so
    /// misses judged within one clock tick cost a single penalty.
    /// </summary>
    private bool errorClock = false;
    public Text clockText;
    public Image clockImg;
    public Text show2sec;
    public Sprite[] starLevelImg = new Sprite[4];
    public Image showStarLevel;

    private int scoreCount = 0;
    private int starCount = 0;
    /// <summary>
    /// answer_index is the holder slot of this round's newest picture; choose_index is the id of
    /// the clicked card, compared with it in Update.
    /// </summary>
    private int answer_index;
    private int choose_index;
    /// <summary>
    /// A pick waiting for Update; while set, ClickAction ignores further clicks.
    /// </summary>
    private bool isClick;

    public GameObject CardPre;
    public Transform CardsView;
    private List<GameObject> CardObjs;
    public Sprite[] cardPicture = new Sprite[maxCardPicture];
    /// <summary>
    /// randomCardList is the order in which the 50 pictures are introduced; randomShowList gives
    /// the slot for each of the first winCardCouples pictures.
    /// </summary>
    private List<int> randomCardList;
    private List<int> randomShowList;
    /// <summary>
    /// Static so the cardPicture initializer above can use it as the array size.
    /// </summary>
    private static int maxCardPicture = 50;
    private int maxCardHolder = 56;
    /// <summary>
    /// Number of pictures shown this round, from 1 to 50.
    /// </summary>
    private int winCardCouples = 0;

    // Use this for initialization
    void Start()
    {
        // ShowGameOver uses this as the index into the per-level score and star arrays.
        PublicValue.level = 10;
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
                // The red clock and penalty text are undone after the next 0.04 s wait, so the
                // flash lasts one tick.
                if(errorClock){
                    totalTime -= 2;
                    clockImg.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
                    show2sec.GetComponent<Text>().enabled = true;
                    errorClock = false;
                }
                
                // Each tick removes the time its wait below took, 0.04 s or a frame more, so 60 s
                // without penalties is 60 s of play.
                totalTime -= Time.time - lastTick;
                if (totalTime < 0)
                {
                    totalTime = 0;
                    ShowGameOver();
                }
            }
            lastTick = Time.time;
            yield return new WaitForSeconds(0.04f);

            // Exactly 60 before the first click and exactly 0 after clamping print without
            // decimals; anything else prints two, so 37.5 shows as "37.50".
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
    /// Hands this round's score and stars to the gameover scene through PublicValue and stores them
    /// as bests only when they beat the saved value for this level; the whole MaxLevel-long array
    /// is copied and written under one key.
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

    /// <summary>
    /// Polls starCount every 0.1 s; a value outside 0 to 3 leaves the image as it was.
    /// </summary>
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
    /// Stars come at 20, 25 and 30 points, each needing the one before; since the score rises by
    /// one per hit, a call grants at most one star.
    /// </summary>
    private void UpdateStarCount()
    {
        if (scoreCount >= 20 && starCount == 0)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 25 && starCount == 1)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 30 && starCount == 2)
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
    /// Only records the pick; scoring and redealing happen in Update. The first accepted click
    /// starts the clock and hides the title image.
    /// </summary>
    public void ClickAction(Card card)
    {
        if (!isGameOver && !isClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }
            isClick = true;
            choose_index = card.GetId();
            Debug.Log(string.Format("id {0} is Click, answer is {1}", card.GetId(), answer_index));
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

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
                // A miss keeps the current layout, so the same answer slot stays in place.
                UpdateErrorClock();
            }
            isClick = false;
        }
    }

    /// <summary>
    /// Turns every slot face down first, so pictures from the previous layout do not stay in their
    /// old slots.
    /// </summary>
    private void showOrigin()
    {
        int len = CardObjs.Count;
        int i;
        for (i = 0; i < len; i++)
        {
            CardObjs[i].GetComponent<Card>().SetCardBack(i, false);
        }
    }

    private void InitCardArray()
    {
        // Asking for all 50 values from 0 to 49 yields a shuffled order of every picture.
        randomCardList = GetRandom(0, maxCardPicture, maxCardPicture);
        CardObjs = new List<GameObject>();
        int i;
        for (i = 0; i < maxCardHolder; i++)
        {
            GameObject g = Instantiate(CardPre);
            Card card = g.GetComponent<Card>();
            card.InitCard(i, 0);
            // The lambda captures the card declared inside this iteration, so each button reports
            // its own card.
            card.cardBtn.onClick.AddListener(() =>
            {
                ClickAction(card);
            });
            CardObjs.Add(g);            
        }

        int len = CardObjs.Count;
        for (i = 0; i < len; i++)
        {
            GameObject card = CardObjs[i];
            // Each card is placed under CardsView, then its local position and scale are reset
            // relative to that parent.
            card.transform.parent = CardsView;
            card.transform.localPosition = Vector3.zero;
            card.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Round 3: winCardCouples becomes 3, randomShowList holds 3 distinct slots out of 56, and
    /// answer_index is the third, the slot that ShowCardArray fills with randomCardList[2], the
    /// picture new this round. After the 50th picture the count restarts at 1 with a fresh picture
    /// order.
    /// </summary>
    private void InitCardList()
    {
        winCardCouples += 1;                     //進一步顯示一組組合
        if (winCardCouples > maxCardPicture)     //組合數超過上限，重開
        {
            winCardCouples = 1;
            randomCardList = GetRandom(0, maxCardPicture, maxCardPicture);  //卡片總數上限50
            randomShowList = GetRandom(0, maxCardHolder, winCardCouples);
            answer_index = randomShowList[winCardCouples - 1];
        }
        else
        {
            randomShowList = GetRandom(0, maxCardHolder, winCardCouples);
            answer_index = randomShowList[winCardCouples - 1];
        }
    }

    /// <summary>
    /// Pairs the j-th chosen slot with the j-th picture in randomCardList, so the last pair is the
    /// answer.
    /// </summary>
    private void ShowCardArray()
    {
        showOrigin();
        int i, j;
        for (j = 0; j < winCardCouples; j++)
        {
            i = randomShowList[j];
            CardObjs[i].GetComponent<Card>().SetCardImg(i, cardPicture[randomCardList[j]], true);
        }
    }

    private void UpdateShowGame()
    {
        InitCardList();
        ShowCardArray();
    }

    /// <summary>
    /// Cards are created once here; later rounds go through UpdateShowGame, which only advances and
    /// redraws.
    /// </summary>
    private void ShowGame()
    {
        InitCardArray();
        InitCardList();
        ShowCardArray();
    }

    /// <summary>
    /// Returns ResultCount distinct ints from [minNum, maxNum) in draw order, redrawing on
    /// duplicates. ResultCount must not exceed maxNum - minNum, or the loop can never finish.
    /// </summary>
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
