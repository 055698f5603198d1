/*
 * Shows one challenge row: its name, a formatted score, a completed or failed marker and a
 * leaderboard button. Init picks one of three setters by category; they toggle the markers the
 * same way and differ only in how the score is formatted. The stored info lets the leaderboard
 * button pass its key to the game services manager.
 */
using UnityEngine;
using System;

public class ChallengeEntryBehaviour : MonoBehaviour
{
    public GameObject resultOK;
    public GameObject resultKO;

    public UILabel challengeName;
    public UILabel challengeScore;

    public GameObject leaderBoardsButton;

    /// <summary>
    /// Kept for OnClickButtonLeaderBoards; SetToDefault clears it to null.
    /// </summary>
    private ChallengeEntryInfo challengeInfo;

    /// <summary>
    /// The row's GameObject is renamed to the challenge name. Crash scores are rounded to int before
    /// they are formatted, while Radar and Trial keep the float for speed and time formatting.
    /// </summary>
    public void Init(ChallengeEntryInfo info)
    {
        challengeInfo = info;
        this.gameObject.name = info.challengeName;

        switch (info.challengeCategory)
        {
            case ChallengeKind.Crash:
                InitCrasheables(info.challengeName, Convert.ToInt32(info.challengeScore), info.challengeCompleted);
                break;

            case ChallengeKind.Radar:
                InitRadar(info.challengeName, info.challengeScore, info.challengeCompleted);
                break;

            case ChallengeKind.Trial:
                InitTrial(info.challengeName, info.challengeScore, info.challengeCompleted);
                break;

            // Other categories leave the texts and markers as they were.
            default:
                break;
        }
    }

    /// <summary>
    /// The reset state shows the failed marker, empty texts and a visible leaderboard button.
    /// </summary>
    public void SetToDefault()
    {
        resultKO.SetActive(true);
        resultOK.SetActive(false);
        challengeName.text = string.Empty;
        challengeScore.text = string.Empty;
        challengeInfo = null;
        leaderBoardsButton.SetActive(true);
    }

    /// <summary>
    /// crashables arrives already rounded by Init, so 12.6 shows as 13.
    /// </summary>
    private void InitCrasheables(string challengename, int crashables, bool completed)
    {
        if (completed)
        {
            resultKO.SetActive(false);
            resultOK.SetActive(true);
        }
        else
        {
            resultKO.SetActive(true);
            resultOK.SetActive(false);
        }
        challengeName.text = challengename;
        challengeScore.text = "" + crashables;
    }

    private void InitRadar(string challengename, float radar, bool completed)
    {
        if (completed)
        {
            resultKO.SetActive(false);
            resultOK.SetActive(true);
        }
        else
        {
            resultKO.SetActive(true);
            resultOK.SetActive(false);
        }
        challengeName.text = challengename;
        challengeScore.text = Converter.MSToCurrentUnits(radar, true);
    }

    private void InitTrial(string challengename, float timeTrial, bool completed)
    {
        if (completed)
        {
            resultKO.SetActive(false);
            resultOK.SetActive(true);
        }
        else
        {
            resultKO.SetActive(true);
            resultOK.SetActive(false);
        }
        challengeName.text = challengename;
        challengeScore.text = Converter.GetRaceTimeFromSeconds(timeTrial, true);
    }

    /// <summary>
    /// Reads the key stored by the last Init, so Init must have run first.
    /// </summary>
    public void OnClickButtonLeaderBoards()
    {
        Manager.Instance.gameServicesManager.ShowLeaderboardOrLogin(challengeInfo.challengeLeaderboardKey);
    }


}
