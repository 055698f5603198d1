/*
 * Expands and collapses one challenge category in an accordion list. Opening sizes the background
 * to fit the challenge rows and the optional reward-car section, scales the grid and background
 * in, collapses the other categories at once, and slides the categories below it down by the same
 * height. Closing reverses this. While categories slide, the BoxCollider2D on each category is
 * turned off, and tween finish callbacks turn them back on. toogle records whether this category
 * is open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChallengePullDownBehaviour : MonoBehaviour
{
    /// <summary>
    /// The open state uses pullUpButtonSpriteName and the closed state uses
    /// pullDownButtonSpriteName.
    /// </summary>
    public const string pullDownButtonSpriteName = "icon_dropup";
    public const string pullUpButtonSpriteName = "icon_dropdown";

    public UIGrid challengeGrid;
    public UIGrid categoryGrid;
    public UISprite categoryButton;
    public UISprite categoryBackground;
    public TweenScale categoryBackgroundTween;

    /// <summary>
    /// Pixel height added for the reward-car section when the ChallengeCategoryBehaviour on the
    /// same object has carButtonEnable set.
    /// </summary>
    public float carButtonMaxHeight = 130;

    /// <summary>
    /// Applied to the grid's scale tween when opening and to the background's tween when closing.
    /// </summary>
    public float tweenscaleDelay;

    /// <summary>
    /// Padding added both above and below the rows, so it counts twice in each height.
    /// </summary>
    public float heightoffset = 10f;

    public GameObject unlockCarSection;

    public UISprite pullDownButtonSprite;
    public UISprite buttonCarReward;

    private bool toogle = false;

    private bool LastButton = false;

    private float worldToPixels;

    /// <summary>
    /// Recomputed by both Show and Hide, so the height added on open matches the height removed on
    /// close only if carButtonEnable and the row count stay the same in between.
    /// </summary>
    private int buttonCarOffset;

    void Start()
    {
        challengeGrid.Reposition();

        worldToPixels = Screen.height / 2f / Camera.main.orthographicSize;
    }


    void Update()
    {
    }

    /// <summary>
    /// Each click flips between opening and closing.
    /// </summary>
    public void OnButtonPullDownClicked()
    {
        if (!toogle)
        {
            ShowPullDown();
        }
        else
        {
            HidePullDown(false);
        }
    }

    public void ShowPullDown()
    {
        List<Transform> categoryList = categoryGrid.GetChildList();
        List<Transform> childList = challengeGrid.GetChildList();

        int count = childList.Count;

        float cellHeight = challengeGrid.cellHeight;

        bool carbuttonVisibility = false;

        buttonCarReward.MakePixelPerfect();

        pullDownButtonSprite.spriteName = pullUpButtonSpriteName;

        // Without a ChallengeCategoryBehaviour on this object, the reward section stays hidden and
        // adds no height.
        if (this.transform.GetComponent<ChallengeCategoryBehaviour>() != null)
        {
            carbuttonVisibility = this.transform.GetComponent<ChallengeCategoryBehaviour>().carButtonEnable;
        }
        else
        {
            carbuttonVisibility = false;
        }

        if (carbuttonVisibility)
        {
            unlockCarSection.SetActive(true);
            buttonCarOffset = Convert.ToInt32(carButtonMaxHeight);
        }
        else
        {
            unlockCarSection.SetActive(false);
            buttonCarOffset = 0;
        }

        // Example: button height 60, offset 10, 3 rows of 50 and a 130 car section give 60 + 170 +
        // 130 = 360.
        this.categoryBackground.height = categoryButton.height + Convert.ToInt32((heightoffset * 2) + (count * cellHeight)) + buttonCarOffset;

        // When opening, the background grows at once and the rows scale in after tweenscaleDelay.
        this.challengeGrid.transform.GetComponent<TweenScale>().delay = tweenscaleDelay;
        this.categoryBackgroundTween.delay = 0.0f;
        DisableButtons();

        //tween the background for picture
        this.challengeGrid.transform.GetComponent<TweenScale>().PlayForward();
        this.categoryBackgroundTween.PlayForward();

        //force reposition on calculations
        this.challengeGrid.repositionNow = true;

        int myindex = categoryGrid.GetIndex(this.transform);

        // The other categories are closed first, with immediate moves, so the sibling positions
        // read below already include their collapse.
        for (int i = 0; i < categoryList.Count; i++)
        {
            if (i != myindex)
            {
                categoryList[i].GetComponent<ChallengePullDownBehaviour>().HidePullDown(true);
            }
        }

        //tween to the abajo
        Vector3 newPos;
        Vector3 oldPos;

        // The distance the siblings below slide: the background height minus the button, for
        // example 20 + 150 + 130 = 300.
        float heightToMove = (heightoffset * 2) + (count * cellHeight) + buttonCarOffset;

        DisableButtons();

        // Only siblings below this category move. Each tween re-enables all colliders when it
        // finishes; if this is the last category, no tween runs and the colliders are enabled at
        // once.
        for (int i = (myindex + 1); i < categoryList.Count; i++)
        {
            oldPos = categoryList[i].localPosition;
            newPos = new Vector3(oldPos.x, oldPos.y - heightToMove, oldPos.z);

            TweenPosition tween = TweenPosition.Begin(categoryList[i].gameObject, 0.5f, newPos);
            tween.AddOnFinished(EnableButtons);
        }
        if (myindex + 1 >= categoryList.Count)
            EnableButtons();

        toogle = true;
    }


    public void ActiveUnlockedCarSection(bool activate)
    {
        unlockCarSection.SetActive(activate);
    }

    /// <summary>
    /// Does nothing when already closed, so repeated calls cannot move the siblings twice. With
    /// inmediate set, the siblings jump into place and no tween re-enables the colliders; the last
    /// category has no siblings below and re-enables them at once.
    /// </summary>
    public void HidePullDown(bool inmediate = false)
    {
        if (toogle)
        {
            List<Transform> categoryList = categoryGrid.GetChildList();
            List<Transform> childList = challengeGrid.GetChildList();
            int count = childList.Count;

            float cellHeight = challengeGrid.cellHeight;

            buttonCarReward.MakePixelPerfect();

            pullDownButtonSprite.spriteName = pullDownButtonSpriteName;

            bool carbuttonVisibility = false;
            if (this.transform.GetComponent<ChallengeCategoryBehaviour>() != null)
            {
                carbuttonVisibility = this.transform.GetComponent<ChallengeCategoryBehaviour>().carButtonEnable;
            }
            else
            {
                carbuttonVisibility = false;
            }

            if (carbuttonVisibility)
            {
                unlockCarSection.SetActive(true);
                buttonCarOffset = Convert.ToInt32(carButtonMaxHeight);
            }
            else
            {
                unlockCarSection.SetActive(false);
                buttonCarOffset = 0;
            }

            // When closing, the order is reversed: the rows shrink at once and the background
            // follows after tweenscaleDelay.
            this.challengeGrid.transform.GetComponent<TweenScale>().delay = 0.0f;
            this.categoryBackgroundTween.delay = tweenscaleDelay;

            DisableButtons();

            //tween the background for picture
            this.challengeGrid.transform.GetComponent<TweenScale>().PlayReverse();
            this.categoryBackgroundTween.PlayReverse();

            //tween to the arriba
            Vector3 newPos;
            Vector3 oldPos;

            int myindex = categoryGrid.GetIndex(this.transform);

            float heightToMove = (heightoffset * 2) + (count * cellHeight) + buttonCarOffset;

            if (!inmediate)
            {
                DisableButtons();	
            }
            for (int i = (myindex + 1); i < categoryList.Count; i++)
            {
                oldPos = categoryList[i].localPosition;
                // Moves each sibling back up by the height that ShowPullDown moved it down.
                newPos = new Vector3(oldPos.x, oldPos.y + heightToMove, oldPos.z);

                if (!inmediate)
                {
                    TweenPosition tween = TweenPosition.Begin(categoryList[i].gameObject, 0.5f, newPos);
                    tween.AddOnFinished(EnableButtons);
                }
                else
                {
                    categoryList[i].transform.localPosition = newPos;
                }
            }
            if (myindex + 1 >= categoryList.Count)
                EnableButtons();
        }
        toogle = false;
    }


    /// <summary>
    /// Every child of categoryGrid must carry a BoxCollider2D, since GetComponent is used without a
    /// null check.
    /// </summary>
    public void DisableButtons()
    {
        List<Transform> categoryList = categoryGrid.GetChildList();

        foreach (Transform child in categoryList)
        {
            child.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void EnableButtons()
    {
        List<Transform> categoryList = categoryGrid.GetChildList();

        foreach (Transform child in categoryList)
        {
            child.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
