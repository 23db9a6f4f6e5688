/*
 * Runs a timed round in which five distinct random numbers are shown and the player must pick the
 * largest. ClickAction records a choice and Update judges it: a right pick scores, may add a star
 * and redraws higher numbers, while a wrong one makes ShowClock deduct two seconds. The clock
 * starts on the first click; at zero ShowGameOver saves best results and loads gameover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class level1 : MonoBehaviour
{

	static int maxNum = 5;
	public Text[] page = new Text[maxNum];
	private float totalTime = 60;
	public Image titleImg;
	bool isStartClock = false;
	bool isGameOver = false;

	bool errorClock = false;
	public Text clockText;

	public Image clockImg;
	public Text show2sec;

	public Image showStarLevel;

	public Sprite[] starLevelImg = new Sprite[4];

	int scoreCount = 0;

	int starCount = 0;

	int answer_index = 0;
	int choose_index = 0;

	bool isClick = false;

	int startNum = 5;

	int endNum = 22;

	List<int> randomList;

	void Start()
	{
		PublicValue.level = 1;

		ShowGame();
		StartCoroutine(ShowClock());
		StartCoroutine(ShowStar());

	}

	IEnumerator ShowClock()
	{
		yield return new WaitForSeconds(0.01f);
		float lastTick = Time.time;
		// The clock only runs while practiceMode is false; in practice mode the coroutine ends and
		// no time limit applies.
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

				// Subtracts the real time since the previous pass, so the countdown follows
				// Time.time rather than the nominal 0.04 s waits.
				totalTime -= Time.time - lastTick;
				if (totalTime < 0)
				{
					totalTime = 0;
					ShowGameOver();


				}


			}
			lastTick = Time.time;
			yield return new WaitForSeconds(0.04f);

			// Whole values 60 and 0 print without decimals; anything else shows two places, e.g.
			// 57.3 becomes "57.30".
			if (totalTime == 60 || totalTime == 0)
			{
				clockText.text = string.Format("{0}", totalTime);
			}
			else
			{
				clockText.text = string.Format("{0:F2}", totalTime);
			}

			clockImg.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			show2sec.GetComponent<Text>().enabled = false;
		}

	}

	void UpdateErrorClock()
	{
		errorClock = true;

	}

	void ShowGameOver()
	{
		isGameOver = true;

		PublicValue.score_tmp = scoreCount;
		PublicValue.star_tmp = starCount;

		// Bests are kept at the index equal to the level number; the full array is re-saved only
		// when the stored value is beaten.
		if (PublicValue.score[PublicValue.level] < scoreCount)
		{
			PublicValue.score[PublicValue.level] = scoreCount;
			int[] tmp = new int[PublicValue.MaxLevel];

			for (int a = 0; a < PublicValue.MaxLevel; a++)
			{
				tmp[a] = PublicValue.score[a];
			}

			PlayerPrefsX.SetIntArray("Score", tmp);
		}


		if (PublicValue.star[PublicValue.level] < starCount)
		{

			PublicValue.star[PublicValue.level] = starCount;
			int[] tmp = new int[PublicValue.MaxLevel];

			for (int a = 0; a < PublicValue.MaxLevel; a++)
			{
				tmp[a] = PublicValue.star[a];
			}


			PlayerPrefsX.SetIntArray("Star", tmp);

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
	/// Stars come at 10, 20 and 30 points; each needs the previous one, and the score rises by one
	/// per call, so a call adds at most one star.
	/// </summary>
	void UpdateStarCount() {
        if (scoreCount >=10 && starCount == 0)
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

    void UpdateScoreCount() {
        scoreCount += 1;
    }

    public void ClickAction(int id)
	{
        // Clicks are ignored after game over or while a previous click still waits for Update to
        // judge it.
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
				UpdateErrorClock();
			}

			isClick = false;
			


		}
    }

	void UpdateShowGame() {
		// Shifting both bounds by 7 keeps a 17-number window; e.g. 5–22 becomes 12–29, drawing 12
		// to 28 since Random.Range excludes its int maximum.
		startNum += 7;
		endNum += 7;
		ShowGame();
	}
	void ShowGame()
	{
		randomList = GetRandom(startNum, endNum, maxNum);

		answer_index = GetMaxIndex(randomList);

		for (int i = 0; i < maxNum; i++)
		{
			page[i].text = randomList[i].ToString();
		}
	}
	//不重複亂數
	List<int> GetRandom(int minNum, int maxNum, int ResultCount)
	{
		// Redraws until ResultCount distinct values are collected, so maxNum − minNum must be at
		// least ResultCount or the loop never ends.
		List<int> list = new List<int>();
		int tmp = 0;
		while (list.Count < ResultCount)
		{
			tmp = Random.Range(minNum, maxNum);
			if (!list.Contains(tmp))
			{
				list.Add(tmp);
			}
		}

		return list;

	}

	int GetMaxIndex(List<int> input)
	{
		// Returns the first index of the largest value; the numbers are distinct, so the answer is
		// unique.
		int returnIndex = 0;
		if (input.Count <= 1)
		{
			return returnIndex;
		}

		for (int i = 1; i < input.Count; i++)
		{
			if (input[returnIndex] < input[i])
			{
				returnIndex = i;
			}
		}

		return returnIndex;
	}

}
