/*
 * Runs a 60-second gesture round: three gesture images form a queue, each tinted by a rule type,
 * and the player answers the front gesture by pressing a numbered left button. Type 0 asks for the
 * same gesture, while types 1 and 2 each ask for another gesture given by a fixed rotation in
 * JustWinOrLose. The button handlers only record the number on the pressed button; Update judges
 * the left choice, and a hit makes ShowGame shift the queue and append a new gesture and type,
 * while a miss flags a two-second penalty for ShowClock. ShowClock counts down from the first
 * press and ends the game through ShowGameOver, which saves best results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class level11 : MonoBehaviour
{

    float totalTime = 60;
    /// <summary>
    /// Exclusive upper bound for gesture draws; startNum keeps its default of 0, so raw values run
    /// from 0 to 11 and map to gesture codes value % 3 + 1.
    /// </summary>
    private int endNum = 12;
    private float RefleshLimitTime = 5;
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
    /// <summary>
    /// Gesture codes parsed from the labels of the pressed left and right buttons.
    /// </summary>
    private int left_choose_index;
    private int right_choose_index;
    /// <summary>
    /// isClick is set by either side; isLeftClick and isRightClick block repeat presses on their
    /// side until Update clears all three.
    /// </summary>
    private bool isClick = false;
    private bool isLeftClick = false;
    private bool isRightClick = false;

    /// <summary>
    /// Static so the array initializers can use them as sizes: three gesture sprites and three
    /// queue slots.
    /// </summary>
    private static int maxSpriteNum = 3;
    public Sprite[] gestureSprite = new Sprite[maxSpriteNum];

    private static int maxNum = 3;
    public Image[] Gesture = new Image[maxNum];
    public Button[] ResultSelectLeft = new Button[maxSpriteNum];
    public Button[] ResultSelectRight = new Button[maxSpriteNum];

    /// <summary>
    /// Indexed by rule type 0 to 2 and split into RGB bytes in ShowGame to tint each slot.
    /// </summary>
    private int[] optionColorCode = {0x00FF00, 0xFFFFFF, 0xFF0000};
    private static float lastUpdateTime = 0;
    private int lastShowIndex = -1;
    private int startNum;
    /// <summary>
    /// randomList holds the raw draws for the three slots, and resultList the gesture codes 1 to 3
    /// derived from them.
    /// </summary>
    private List<int> randomList;
    private List<int> resultList;

    private bool gameStartFalg = false;

    /// <summary>
    /// colorTypeList is the rule type of each slot; colorType is the front slot's type, which
    /// Update uses to judge.
    /// </summary>
    private List<int> colorTypeList;
    private int colorType;

    // Use this for initialization
    void Start()
    {
        // ShowGameOver uses this as the index into the per-level score and star arrays.
        PublicValue.level = 11;
        ShowGame(true);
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
                // Takes the 2-second penalty once and flashes the clock red; the reset after the
                // next wait clears the flash, so it lasts one tick.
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

            // Exactly 60 and exactly 0 print without decimals; other values print two, such as
            // "12.34".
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
    /// Stores this round's score and stars for the gameover scene and writes them as bests only
    /// when they beat the saved value for this level, copying the whole MaxLevel-long array under
    /// one key.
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
    /// Stars come at 35, 40 and 45 points, each needing the one before, with a sound for each.
    /// </summary>
    private void UpdateStarCount()
    {
        if (scoreCount >= 35 && starCount == 0)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 40 && starCount == 1)
        {
            starCount++;
            SoundAction.instance.PlayStarAudio();
        }
        if (scoreCount >= 45 && starCount == 2)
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
    /// Ignores its id argument and reads the choice from the Text of the first child of the button
    /// the EventSystem has selected; that label must parse as an int, or int.Parse throws.
    /// </summary>
    public void LeftClickAction(int id)
    {
        
        if(!gameStartFalg)
        {
            gameStartFalg = true;
        }
        

        if (!isGameOver && !isLeftClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }
            isClick = true;
            isLeftClick = true;
            GameObject current = EventSystem.current.currentSelectedGameObject;
            left_choose_index = int.Parse(current.transform.GetChild(0).GetComponent<Text>().text);
            Debug.Log(string.Format("id {0} is Click, answer is {1}", left_choose_index, answer_index));
        }
    }

    /// <summary>
    /// Reads the choice the same way as the left handler. Update only acts when a left press is
    /// pending, so a right press on its own leaves its flags set until the next left press is
    /// judged.
    /// </summary>
    public void RightClickAction(int id)
    {
        if (!gameStartFalg)
        {
            gameStartFalg = true;
        }

        
        if (!isGameOver && !isRightClick)
        {
            if (!isStartClock)
            {
                isStartClock = true;
                titleImg.enabled = false;
            }
            isClick = true;
            isRightClick = true;
            GameObject current = EventSystem.current.currentSelectedGameObject;
            right_choose_index = int.Parse(current.transform.GetChild(0).GetComponent<Text>().text);
            Debug.Log(string.Format("id {0} is Click, answer is {1}", right_choose_index, answer_index));
        }
    }

    /// <summary>
    /// Type 0 wins only on an exact match. Type 1 needs 3 for target 1, 1 for 2 and 2 for 3; type 2
    /// turns the other way, needing 2 for 1, 3 for 2 and 1 for 3. For example, target 2 under type
    /// 2 accepts only 3. A target outside 1 to 3 under type 1 or 2 falls through to false.
    /// </summary>
    private bool JustWinOrLose(int gesture, int targetGesture, int colortype)
    {
        if (colortype == 0)
        {
            if (gesture != targetGesture)
            {
                return false;
            }
            return true;
        }
        else if (colortype == 1)
        {
            if (targetGesture == 1)
            {
                if (gesture == 3) return true;
                else return false;
            }
            else if (targetGesture == 2)
            {
                if (gesture == 1) return true;
                else return false;
            }
            else if (targetGesture == 3)
            {
                if (gesture == 2) return true;
                else return false;
            }
        }
        else
        {
            
            if (targetGesture == 1)
            {
                if (gesture == 2) return true;
                else return false;
            }
            else if (targetGesture == 2)
            {
                if (gesture == 3) return true;
                else return false;
            }
            else if (targetGesture == 3)
            {
                if (gesture == 1) return true;
                else return false;
            }
        }
        return false;

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

        // Only a pending left press is judged, against the front gesture's code and rule type.
        if (isClick && isLeftClick)
        {
            if (JustWinOrLose(left_choose_index, answer_index, colorType))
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
            // All three flags are cleared together, so both sides accept presses again.
            isClick = false;
            isRightClick = false;
            isLeftClick = false;

        }
    }

    private void UpdateShowGame()
    {
        ShowGame(false);
    }

    /// <summary>
    /// At start it draws three distinct raw values and a permutation of the three types, so the
    /// first three slots all differ in type. Later calls drop the front slot, shift the rest
    /// forward and append one new draw and one new type, either of which may repeat a value already
    /// queued.
    /// </summary>
    private void ShowGame(bool CalledByStart)
    {
        int i = 0;
        if (CalledByStart)
        {
            resultList = new List<int>();
            randomList = GetRandom(startNum, endNum, maxNum);
            for (i = 0; i < maxNum; i++)
            {
                // Raw 7 gives code 7 % 3 + 1 = 2.
                resultList.Add(randomList[i] % maxSpriteNum + 1);
            }

            colorTypeList = GetRandom(0, 3, 3);
        }
        else
        {
            List<int> newRandom = GetRandom(startNum, endNum, 1);
            for (i = 0; i < maxNum - 1; i++)
            {
                randomList[i] = randomList[i + 1];
            }
            randomList[i] = newRandom[0];

            for (i = 0; i < maxNum; i++)
            {
                resultList[i] = randomList[i] % maxSpriteNum + 1;
            }

            List<int> newTypeRandom = GetRandom(0, 3, 1);
            for (i = 0; i < maxNum - 1; i++)
            {
                colorTypeList[i] = colorTypeList[i + 1];
            }
            colorTypeList[i] = newTypeRandom[0];
        }

        for (i = 0; i < maxNum; i++)
        {
            // The sprite index is randomList[i] % 3, one less than the slot's code, so
            // gestureSprite[k] must picture gesture code k+1.
            Gesture[i].transform.GetChild(0).GetComponent<Image>().sprite = gestureSprite[randomList[i] % maxSpriteNum];
        }

        // The front slot is the one the player must answer.
        answer_index = resultList[0];
        colorType = colorTypeList[0];

        for (i = 0; i < maxNum; i++)
        {
            int colorVal = optionColorCode[colorTypeList[i]];
            // The colour is split as 0xRRGGBB: for 0x00FF00, r = 0, g = 0x00FF00 / 256 % 256 =
            // 255, which becomes 1, and b = 0.
            float r = colorVal / (256 * 256) / 255f, g = colorVal / 256 % 256 / 255f, b = colorVal % 256 / 255f;
            Gesture[i].transform.GetChild(0).GetComponent<Image>().color = new Color(r, g, b, 1);                           
        }
    }

    /// <summary>
    /// Returns ResultCount distinct ints from [minNum, maxNum) in draw order, redrawing on
    /// duplicates; ResultCount must not exceed maxNum - minNum, or the loop can never end.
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

    /// <summary>
    /// Returns the index of the first largest element, or 0 for a list of zero or one item. For [2,
    /// 5, 5] it returns 1, because only a strictly larger value moves the index.
    /// </summary>
    private int GetMaxIndex(List<int> input)
    {
        int maxVal = 0;
        if (input.Count <= 1)
        {
            return maxVal;
        }
        else
        {
            for(int i = 1; i < input.Count; i++)
            {
                if (input[maxVal] < input[i])
                {
                    maxVal = i;
                }
            }
            return maxVal;
        }
    }

}
