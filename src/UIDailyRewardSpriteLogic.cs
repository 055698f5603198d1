/*
 * Shows one of three day states on a reward sprite: each Show method first resets through HideAll
 * and then turns on one marker. The today state also starts the color tween, and the done state
 * tints the sprite with doneColor.
 */
using UnityEngine;

public class UIDailyRewardSpriteLogic : MonoBehaviour {

	public UISprite spToday;
	public UISprite spDone;
	public UISprite spTomorrow;
	public Color doneColor = Color.green;

	public void ShowToday()
	{
		HideAll();
		NGUITools.SetActive(spToday.gameObject, true);
		GetComponent<TweenColor>().enabled = true;
	}

	public void ShowDone()
	{
		HideAll();
		NGUITools.SetActive(spDone.gameObject, true);
		GetComponent<UISprite>().color = doneColor;
	}

	public void ShowTomorrow()
	{
		HideAll();
		NGUITools.SetActive(spTomorrow.gameObject, true);
	}

	public void HideAll()
	{
		NGUITools.SetActive(spToday.gameObject, false);
		NGUITools.SetActive(spDone.gameObject, false);
		NGUITools.SetActive(spTomorrow.gameObject, false);
		GetComponent<UISprite>().color = Color.white;
		GetComponent<TweenColor>().enabled = false;
	}

}
