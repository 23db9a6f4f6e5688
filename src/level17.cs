/*
 * Runs a timed odd-one-out quiz: three cities from one randomly chosen province and one city from
 * a different province fill four name slots, and the player must click the outsider. ShowGame
 * picks the province, the three cities and the outsider, and places the outsider at a random slot
 * stored in answer_index. ClickAction records the slot, and Update scores it. A right pick deals a
 * new question, while a wrong pick costs 2 s and shows which province the clicked city belongs to.
 * The clock, star and save coroutines follow the same pattern as the other levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class level17 : MonoBehaviour
{
    public Image titleImg;
    private float totalTime = 60;

    public Sprite[] starLevelImg = new Sprite[4];


    private bool isStartClock;
    private bool isGameOver;

    private bool errorClock;

    public Text clockText;

    public Image clockImg;
    public Text show2sec;
    public Image showStarLevel;

    private int scoreCount;
    private int starCount;

    /// <summary>
    /// Slot 0–3 that holds the outsider city.
    /// </summary>
    private int answer_index;
    private int choose_index;


    private bool isClick;

    /// <summary>
    /// The four clickable city labels, indexed by slot.
    /// </summary>
    public Text[] nameText = new Text[4];

    public Text explainText;

    /// <summary>
    /// Row i of cityList belongs to provinceList[i]. numOfProvince must equal this count, because
    /// it bounds the random province index.
    /// </summary>
    string[] provinceList = { "内蒙古", "河北", "山西", "黑龙江", "吉林", "辽宁", "陕西", "甘肃", "新疆", "四川", "云南", "贵州", "河南", "湖北", "湖南", "安徽", "江西", "山东", "江苏", "浙江", "福建", "广东", "广西", "海南", "台湾" };
    const int numOfProvince = 25;

    /// <summary>
    /// Row of the province picked for the current question, used again by ShowExplain.
    /// </summary>
    private int provinceIndex = -1;

    /// <summary>
    /// Column indices into cityList for the three in-province cities, in the order they fill the
    /// non-answer slots.
    /// </summary>
    private List<int> cityChooseList = new List<int> { 0, 0, 0 };

    /// <summary>
    /// Eight columns per province, with unused columns padded with "". ShowGame counts non-empty
    /// entries and picks below that count, so the filled names must come first in each row.
    /// GetRandom needs at least three names per province.
    /// </summary>
    private string[,] cityList =
    {
        {"呼和浩特", "包头", "鄂尔多斯", "锡林郭勒", "呼伦贝尔", "","", "" }, { "石家庄", "保定", "廊坊", "唐山", "邯郸", "张家口", "承德", "秦皇岛" }, { "太原", "大同", "吕梁", "临汾", "运城", "", "", "" }, { "哈尔滨", "鹤岗", "大庆", "齐齐哈尔", "牡丹江", "佳木斯", "", "" }, { "长春", "吉林市", "延边", "", "", "", "", "" }, { "沈阳", "大连", "鞍山", "抚顺", "丹东", "锦州", "铁岭", "" }, { "西安", "延安", "咸阳", "宝鸡", "汉中", "", "", "" }, { "兰州", "酒泉", "敦煌", "嘉峪关", "玉门", "", "", "" }, { "乌鲁木齐", "克拉玛依", "阿勒泰", "吐鲁番", "伊犁", "喀什", "和田", "" }, { "成都", "绵阳", "宜宾", "乐山", "西昌", "", "", "" }, { "昆明", "玉溪", "丽江", "大理", "香格里拉", "", "", "" }, { "贵阳", "遵义", "赤水", "六盘水", "", "", "", "" }, { "郑州", "焦作", "开封", "商丘", "三门峡", "洛阳", "周口", "信阳" }, { "武汉", "襄阳", "黄冈", "黄石", "赤壁", "潜江", "荆州", "恩施" }, { "长沙", "岳阳", "常德", "张家界", "湘潭", "株洲", "", "" }, { "合肥", "芜湖", "淮南", "马鞍山", "黄山", "", "", "" }, { "南昌", "九江", "景德镇", "赣州", "瑞金", "", "", "" }, { "济南", "日照", "青岛", "威海", "烟台", "", "", "" }, { "南京", "无锡", "苏州", "连云港", "淮安", "盐城", "扬州", "" }, { "杭州", "宁波", "温州", "嘉兴", "湖州", "绍兴", "金华", "台州" }, { "福州", "厦门", "泉州", "莆田", "", "", "", "" }, { "广州", "深圳", "珠海", "汕头", "佛山", "东莞", "中山", "潮州" }, { "南宁", "柳州", "桂林", "玉林", "", "", "", "" }, { "海口", "三亚", "五指山" , "" , "" , "" , "" , "" }, { "台北", "新竹", "高雄", "台中","台南", "基隆" , "", "" },
    };



    void Start()
    {
        PublicValue.level = 17;
        ShowGame();
        StartCoroutine(ShowClock());
        StartCoroutine(ShowStar());
    }

    /// <summary>
    /// Counts down after the first click, subtracts 2 s for each flagged wrong pick and ends the
    /// round at 0. It does not run in practice mode.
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

            // 60 and 0 are printed bare, and other values with two decimals.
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
    /// Publishes the round result and persists the best score and stars for this level only when
    /// they improve on the stored values.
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
    /// Refreshes the star sprite from starCount every 0.1 s.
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
    /// Star thresholds are 10, 15 and 20 correct answers, given in order, with a sound for each.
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
    /// Records the clicked slot 0–3. Clicks are ignored after game over or while one is still
    /// pending, and the first click starts the clock.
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
        choose_index = id;
        Debug.Log(string.Format("id {0} is Click, answer is {1}", id, answer_index));
    }





    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("SelectLevel");
        }

        if (isClick == true)
        {
            // A correct pick is the slot holding the outsider city.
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
                // Maps the clicked slot back to its cityChooseList entry. Slots before
                // answer_index hold entries 0, 1 and so on, and slots after it are shifted by one.
                // Example: answer_index 1 and click 3 gives cityChooseList[2].
                int explainIdx = choose_index > answer_index ? cityChooseList[choose_index - 1] : cityChooseList[choose_index];
                ShowExplain(explainIdx);
            }

            isClick = false;
        }
    }

    /// <summary>
    /// Shows the current province name, a colon and the clicked city, so the player sees that it
    /// belongs there. It is only reached for non-answer slots, which all come from provinceIndex.
    /// </summary>
    private void ShowExplain(int explainIdx)
    {
        // show the exlain text
        explainText.GetComponent<Text>().text = provinceList[provinceIndex] + ":" + cityList[provinceIndex, explainIdx];
    }

    private void UpdateShowGame()
    {
        ShowGame();
    }



    private void ShowGame()
    {
        // Random.Range with int bounds excludes the upper bound, so the index is 0 to 24.
        provinceIndex = UnityEngine.Random.Range(0, numOfProvince);

        // count city size of the province
        int citySize = 0;
        // Counts the filled names in this province's row. Example: a row with five names and three
        // "" gives citySize 5, so cities are drawn from columns 0–4.
        for (int i=0;i<8; i++)
        {
            if (cityList[provinceIndex, i].Length != 0)
            {
                citySize += 1;
            }
        }
        // add 3 cities of the province
        cityChooseList = GetRandom(0, citySize, 3);
        Debug.Log("choose province" + provinceList[provinceIndex]);
        Debug.Log("choose cities" + cityList[provinceIndex, cityChooseList[0]] + " " +
                cityList[provinceIndex, cityChooseList[1]] + " " +
                cityList[provinceIndex, cityChooseList[2]]);

        // add 1 error city
        int errorProvince;
        // Draws again until the province differs from the question's province, so the outsider
        // never belongs to it.
        do
        {
            errorProvince = UnityEngine.Random.Range(0, numOfProvince);
        } while (errorProvince == provinceIndex);
        citySize = 0;
        for (int i = 0; i < 8; i++)
        {
            if (cityList[errorProvince, i].Length != 0)
            {
                citySize += 1;
            }
        }
        int errorCityIdx = UnityEngine.Random.Range(0, citySize);
        Debug.Log("choose error province: " + provinceList[errorProvince]);
        Debug.Log("choose error city: " + cityList[errorProvince, errorCityIdx]);


        // randomly assign all cities
        answer_index = UnityEngine.Random.Range(0, 4);
        int k = 0;
        int j = 0;// for right cities;
        for (; k < 4; k++)
        {
            if (answer_index == k)
            {
                nameText[k].GetComponent<Text>().text = cityList[errorProvince, errorCityIdx];
            }
            else
            {
                nameText[k].GetComponent<Text>().text = cityList[provinceIndex, cityChooseList[j]];
                j += 1;
            }

        }

        // init explainText 
        explainText.GetComponent<Text>().text = " ";
    }


    /// <summary>
    /// Returns ResultCount distinct integers from [minNum, maxNum) in the order drawn. It loops
    /// until enough distinct values appear, so the range must hold at least ResultCount values.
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
