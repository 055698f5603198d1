/*
 * Drives one car button. Init sets the sprite and enables or disables clicks through the
 * BoxCollider, TweenScale plays forward to show or in reverse to hide, and the sprite is made
 * pixel-perfect every frame.
 */
using UnityEngine;

public class CarButtonBehaviour : MonoBehaviour
{
	public UISprite ButtonSprite;

	public void Init(string spritename, bool enabled = false)
	{
		ButtonSprite.spriteName = spritename;

		if (enabled)
		{
			EnableButton();
		}
		else
		{
			DisableButton();
		}
	}

	void Start ()
	{
	}

	void Update()
	{
		ButtonSprite.MakePixelPerfect();
	}

	public void ShowButton()
	{
		GetComponent<TweenScale>().PlayForward();
	}

	public void HideButton()
	{
		GetComponent<TweenScale>().PlayReverse();
	}

	public void EnableButton()
	{
		GetComponent<BoxCollider>().enabled = true;
	}

	public void DisableButton()
	{
		GetComponent<BoxCollider>().enabled = false;
	}

}
