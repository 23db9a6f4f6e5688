/*
 * Loads saved progress from PlayerPrefs into PublicValue on start, or seeds zeroed saves on first
 * run; its button action opens SelectLevel after the click sound, and Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // GetInt yields 0 when the key is absent, so 0 marks a first run and progress starts at 1.
        int temp = PlayerPrefs.GetInt("LevelPased");
        if (temp == 0)
        {
            PublicValue.LevelPased = 1;
            PlayerPrefs.SetInt("LevelPased", PublicValue.LevelPased);

            int[] tmp = new int[PublicValue.MaxLevel];
            PlayerPrefsX.SetIntArray("Score", tmp);

            int[] tmp2 = new int[PublicValue.MaxLevel];
            PlayerPrefsX.SetIntArray("Star", tmp2);
        }
        else
        {
            PublicValue.LevelPased = temp;
            int[] tmp = PlayerPrefsX.GetIntArray("Score");

            int[] tmp2 = PlayerPrefsX.GetIntArray("Star");
            // Copies MaxLevel entries, so each stored array must hold at least 40 values.
            for (int i = 0; i < PublicValue.MaxLevel; i++)
            {
                PublicValue.score[i] = tmp[i];
                PublicValue.star[i] = tmp2[i];
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape))
		{

			Application.Quit();
		}
		
	}

	public void loadScence()
	{
		
		float ClipLength =  SoundAction.instance.PlayClickAudio();
		Invoke("LoadSceneSelectLevel", ClipLength);

	}

	void LoadSceneSelectLevel()
	{
		SceneManager.LoadScene("SelectLevel");
	}
}
