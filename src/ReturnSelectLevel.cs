/*
 * Returns to the SelectLevel scene, either after the click sound finishes when the button action
 * fires, or at once while Escape is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnSelectLevel : MonoBehaviour {

	void LoadSceneSelectLevel() {
		SceneManager.LoadScene("SelectLevel");

	}

	public void ReturnSelectLevelAction()
	{
		float ClipLength = SoundAction.instance.PlayClickAudio();
		Invoke("LoadSceneSelectLevel",ClipLength);	
	}

	 void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			SceneManager.LoadScene("SelectLevel");
		}
		
	}


}
