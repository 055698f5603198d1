/*
 * Builds one challenge category block: a localized header, a category icon, an optional reward car
 * icon and a grid of ChallengeEntryBehaviour rows, plus a completed/total label and bar. Init
 * takes the category from the first entry, clones the row template for each later entry and reuses
 * the template object for the first. SetToDefault destroys the clones and resets the template so
 * Init can run again. carButtonEnable is read by ChallengePullDownBehaviour to size the expanded
 * block.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeCategoryBehaviour : MonoBehaviour
{
    /// <summary>
    /// Localization keys for the header text, looked up with Localization.Get.
    /// </summary>
    public const string TRIAL_NAME = "challange_trial_name";
    public const string RADAR_NAME = "challange_radar_name";
    public const string CRASH_NAME = "challange_crashable_name";

    public GameObject challengeEntrySource;
    /// <summary>
    /// Slot 0 holds the template object itself, and slots 1 and later hold clones of it.
    /// </summary>
    public GameObject[] challengeEntryArray;

    public UIGrid challengeEntryGrid;

    public UILabel challengeCategoryNameLabel;
    public UIProgressBar challengeCategoryProgressBar;
    public UILabel progressLabel;

    public UISprite challengeCategorySprite;
    public UISprite carRewardSprite;

    private int challengesNumber;

    /// <summary>
    /// Init only adds to this count; SetToDefault is what sets it back to zero, so a block must be
    /// reset before it is initialised again.
    /// </summary>
    private int challengesCompleted;

    public bool carButtonEnable;

    public void Init(List<ChallengeEntryInfo> entryList, string categorySpriteName, bool carButton, InfoCar infoCarReward)
    {
        carButtonEnable = carButton;
        challengeCategorySprite.spriteName = categorySpriteName;

        // The list needs at least one entry, and only the first entry's category picks the header
        // text.
        ChallengeEntryInfo firstEntry = entryList[0];

        if (carButton)
        {
            InitCarButton(infoCarReward);
        }

        switch (firstEntry.challengeCategory)
        {
            case ChallengeKind.Crash:
                challengeCategoryNameLabel.text = Localization.Get(CRASH_NAME);
                break;

            case ChallengeKind.Radar:
                challengeCategoryNameLabel.text = Localization.Get(RADAR_NAME);
                break;

            case ChallengeKind.Trial:
                challengeCategoryNameLabel.text = Localization.Get(TRIAL_NAME);
                break;

            // Any other kind leaves the header label as it was.
            default:
                break;
        }

        challengeEntryArray = new GameObject[entryList.Count];
        challengesNumber = entryList.Count;

        for (int i = 1; i < entryList.Count; i++)
        {
            challengeEntryArray[i] = Instantiate(challengeEntrySource) as GameObject;
            challengeEntryArray[i].GetComponent<ChallengeEntryBehaviour>().Init(entryList[i]);
            challengeEntryArray[i].transform.parent = challengeEntryGrid.transform;
            challengeEntryArray[i].transform.localScale = Vector3.one;

            if (entryList[i].challengeCompleted)
            {
                challengesCompleted++;
            }
        }

        // The template goes into slot 0 after the clones are made. With 4 entries and 3 completed,
        // the label reads "3/4" and the bar is 0.75.
        challengeEntryArray[0] = challengeEntrySource;
        challengeEntryArray[0].GetComponent<ChallengeEntryBehaviour>().Init(entryList[0]);
        if (entryList[0].challengeCompleted)
        {
            challengesCompleted++;
        }

        progressLabel.text = "" + challengesCompleted + "/" + challengesNumber;
        // The float cast keeps the fraction: without it, 3 / 4 would be integer division and give
        // 0.
        challengeCategoryProgressBar.value = (float)challengesCompleted / challengesNumber;
    }

    public void SetToDefault()
    {
        carButtonEnable = false;
        challengeCategorySprite.spriteName = string.Empty;
        carRewardSprite.spriteName = string.Empty;
        carRewardSprite.MakePixelPerfect();

        challengeCategoryNameLabel.text = string.Empty;

        // The template is kept aside before the array is cleared, then reset and stored back as
        // the source for the next Init.
        GameObject challengeSource = challengeEntryArray[0];
        for (int i = 1, size = challengeEntryArray.Length; i < size; i++)
        {
            DestroyImmediate(challengeEntryArray[i], true);
        }
        challengeEntryArray = null;
        challengeSource.GetComponent<ChallengeEntryBehaviour>().SetToDefault();
        challengeEntrySource = challengeSource;

        challengeCategoryProgressBar.value = 0;

        challengesCompleted = 0;
        challengesNumber = 0;
        progressLabel.text = "0/0";

    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void GoToGarage()
    {
        Debug.Log("INTRODUCIR METODO QUE NOS LLEVE AL GARAGE");
    }

    private void InitCarButton(InfoCar info)
    {
        carRewardSprite.spriteName = info.iconName;
        carRewardSprite.MakePixelPerfect();
    }


}
