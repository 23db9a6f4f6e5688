/*
 * Switches a card between its front sprite, back sprite or a given sprite and sets whether its
 * Button is clickable; each setter does nothing unless the passed id equals the one InitCard
 * stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour {

	int id;
	public Sprite frontImg;
	public Sprite backImg;
	Image showImg;
	public Button cardBtn;

	/// <summary>
	/// 1 shows the front, 0 the back, and any other value keeps the current sprite; cardBtn is
	/// taken from this object and disabled.
	/// </summary>
	public void InitCard(int Id,int isFront){
		id = Id;
		if (isFront == 1) {
			GetComponent<Image> ().sprite = frontImg;
		}
		else if (isFront == 0) {
			GetComponent<Image> ().sprite = backImg;
		}

		cardBtn = GetComponent<Button>();
		cardBtn.interactable = false;

	}
		

	public void SetCard(int Id , int isFront){
		if (id != Id) {
			return;
		} 
		if (isFront == 1) {
			GetComponent<Image> ().sprite = frontImg;
		}
		else if(isFront == 0) {
			GetComponent<Image> ().sprite = backImg;
		}
	}

	public void SetCardImg(int Id, Sprite CustomImg, bool canClick)
	{
		if (id != Id)
		{
			return;
		}
		GetComponent<Image>().sprite = CustomImg;

		cardBtn.interactable = canClick;
	}

	public void SetCardBack(int Id, bool canClick)
	{
		if (id != Id)
		{
			return;
		}
		GetComponent<Image>().sprite = backImg;

		cardBtn.interactable = canClick;
	}

	public void SetCardFront(int Id, bool canClick)
	{
		if (id != Id)
		{
			return;
		}
		GetComponent<Image>().sprite = frontImg;

		cardBtn.interactable = canClick;
	}

	public int GetId()
	{
		return id;
	}



}
