/*
 * Fills one car row of the unlock-cars panel from a CarEntryInfo and handles that row's buttons.
 * Init stores the car id and InfoCar, then uses entryView to switch on one of four view objects:
 * unlocked, one challenge, two challenges or buy. The three purchase variants all reuse buyCarView
 * and differ only in which buttons and labels they show. Challenge rows go through
 * SetIndividualChallenge, which writes a "progress/target" label and a progress bar fraction. The
 * button handlers write CarId into Manager.Instance and branch on whether the loaded scene is
 * "1Menu", and SetToDefault returns the row to a blank unlocked state so it can be reused.
 */
using UnityEngine;
using System;

public class CarEntryBehaviour : MonoBehaviour
{
    /// <summary>
    /// Owning panel: the buy and garage handlers hide it, and the collectables and challenges
    /// buttons hand navigation to it.
    /// </summary>
    public PanelUnlockCars patherPanel;
    public UISprite carIcon;

    //VIEWS
    public GameObject unlockedView;

    public GameObject oneChallengeView;
    public GameObject twoChallengeView;

    public GameObject buyCarView;

    //UNLOCKED
    // nothing to show to the user about challenges or buying
		
    //ONE CHALLENGE
    public UIProgressBar progressBarOneChallenge;

    public UISprite OneChallengeIcon;

    public UILabel OneChallengeDistanceLabel;
	
    public UILabel OneChallengeLabel;

    //TWO CHALLENGES
    public UIProgressBar progressBarTwoChallengeOne;
    public UIProgressBar progressBarTwoChallengeTwo;

    public UISprite TwoChallengeIconOne;
    public UISprite TwoChallengeIconTwo;

    public UILabel TwoChallengeDistancelabel;
	
    public UILabel TwoChallengeLabelOne;
    public UILabel TwoChallengeLabelTwo;

    //BUY CAR

    public UISprite collectablesCarIcon;

    /// <summary>
    /// On buyCarView, buyCarButton or buyPackButton shows when the player's money covers the price,
    /// and buyCreditsButton shows in their place when it does not.
    /// </summary>
    public GameObject buyPackButton;
    public GameObject buyCarButton;

    public GameObject buyCreditsButton;

    /// <summary>
    /// Shown only by the two views that include a challenge route; it shows a completed/total count
    /// from playerChallengeProgressLabel.
    /// </summary>
    public GameObject challengeProgressButton;

    public UILabel creditsLabel;
    public UILabel playerChallengeProgressLabel;

    public UISprite challengeBuyViewIcon;

    //Aux

    private int CarId;

    /// <summary>
    /// Holds the InfoCar reference from the last Init; OnButtonBuyPackClicked reads its
    /// purchasablePack, so Init must run before that button is used.
    /// </summary>
    private InfoCar infoCar;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(CarEntryInfo carInfo)
    {
        // carIcon is optional; when it is unassigned the row just keeps no icon.
        if (carIcon != null)
        {
            carIcon.spriteName = carInfo.carIconName;
            carIcon.MakePixelPerfect();
        }
		
        infoCar = new InfoCar();
        infoCar = carInfo.infoCar;

        CarId = carInfo.carID;

        // unlockInfo must be long enough for the chosen view: OneChallenge, BuyOption, BuyPack and
        // BuyOnlyChallenge read index 0, and TwoChallenges and BuyPackAndChallenge also read index
        // 1.
        switch (carInfo.entryView)
        {
            case CarEntryView.OneChallenge:
                SetOneChallengeView(carInfo);
                break;
			
            case CarEntryView.TwoChallenges:
                SetTwoChallengeView(carInfo);
                break;
			
            case CarEntryView.Unlocked:
                SetUnlockedView(carInfo);
                break;

            case CarEntryView.BuyOption:
                SetPurchaseView(carInfo);
                break;

            case CarEntryView.BuyPack:
                SetPurchasePackView(carInfo);
                break;

            case CarEntryView.BuyPackAndChallenge:
                SetPurchasePackAndChallengeView(carInfo);
                break;

            case CarEntryView.BuyOnlyChallenge:
                SetPuchaseOnlyChallengeView(carInfo);
                break;

            // An unlisted view value toggles nothing, so the row keeps whatever views were active
            // before.
            default:
                break;
        }
    }

    private void SetOneChallengeView(CarEntryInfo carInfo)
    {
        UnlockInfo unlockInfoTmp = carInfo.unlockInfo[0];

        // Rejects progress above the target (for example 120 of 100) and a zero target, which
        // would make the bar value progress / 0. It returns before any view is toggled, so the row
        // keeps its previous state.
        if (unlockInfoTmp.challengePogress > unlockInfoTmp.challengeTarget
                || unlockInfoTmp.challengeTarget == 0)
        {
            Debug.LogError("ERROR - wrong challenge progress values");
            return;
        }

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(true);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(false);

        // The header label shows only the current distance unit name; the per-challenge numbers
        // are written by SetIndividualChallenge.
        OneChallengeDistanceLabel.text = Converter.GetDistanceUnit();

        SetIndividualChallenge(unlockInfoTmp.challengeKind, unlockInfoTmp.iconUnlockOptionName, unlockInfoTmp.challengePogress, unlockInfoTmp.challengeTarget
                               , progressBarOneChallenge, OneChallengeIcon, OneChallengeLabel);
    }

    private void SetTwoChallengeView(CarEntryInfo carInfo)
    {
        UnlockInfo unlockInfoTmp1 = carInfo.unlockInfo[0];
        UnlockInfo unlockInfoTmp2 = carInfo.unlockInfo[1];
        // The two-challenge view also puts the car icon into collectablesCarIcon, using the same
        // sprite name as carIcon.
        collectablesCarIcon.spriteName = carInfo.carIconName;

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(true);
        buyCarView.SetActive(false);

        TwoChallengeDistancelabel.text = Converter.GetDistanceUnit();

        SetIndividualChallenge(unlockInfoTmp1.challengeKind, unlockInfoTmp1.iconUnlockOptionName, unlockInfoTmp1.challengePogress, unlockInfoTmp1.challengeTarget
                               , progressBarTwoChallengeOne, TwoChallengeIconOne, TwoChallengeLabelOne);
        SetIndividualChallenge(unlockInfoTmp2.challengeKind, unlockInfoTmp2.iconUnlockOptionName, unlockInfoTmp2.challengePogress, unlockInfoTmp2.challengeTarget
                               , progressBarTwoChallengeTwo, TwoChallengeIconTwo, TwoChallengeLabelTwo);
    }

    private void SetUnlockedView(CarEntryInfo carInfo)
    {
        unlockedView.SetActive(true);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(false);
    }

    private void SetPurchaseView(CarEntryInfo carInfo)
    {
        challengeProgressButton.SetActive(false);
        buyPackButton.SetActive(false);

        // Money strictly below the price swaps the buy button for the credits button: 800 against
        // 1000 shows credits, while 1000 against 1000 shows buy.
        if (carInfo.unlockInfo[0].playerMoney
            < carInfo.unlockInfo[0].carPrice)
        {
            buyCarButton.SetActive(false);
            buyCreditsButton.SetActive(true);
        }
        else
        {
            buyCarButton.SetActive(true);
            buyCreditsButton.SetActive(false);
        }		

        // Shows money over price, for example "800/1000".
        creditsLabel.text = "" + carInfo.unlockInfo[0].playerMoney + "/" + carInfo.unlockInfo[0].carPrice;

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(true);
    }

    private void SetPurchasePackView(CarEntryInfo carInfo)
    {
        challengeProgressButton.SetActive(false);
        buyCarButton.SetActive(false);

        // Same money rule as SetPurchaseView, but it toggles the pack button instead of the car
        // button.
        if (carInfo.unlockInfo[0].playerMoney
            < carInfo.unlockInfo[0].carPrice)
        {
            buyPackButton.SetActive(false);
            buyCreditsButton.SetActive(true);
        }
        else
        {
            buyPackButton.SetActive(true);
            buyCreditsButton.SetActive(false);
        }

        creditsLabel.text = "" + carInfo.unlockInfo[0].playerMoney + "/" + carInfo.unlockInfo[0].carPrice;

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(true);
    }

    private void SetPurchasePackAndChallengeView(CarEntryInfo carInfo)
    {
        challengeProgressButton.SetActive(true);
        // In this view the slots are split: index 1 supplies the challenge count and icon, and
        // index 0 supplies money and price.
        playerChallengeProgressLabel.text = "" + carInfo.unlockInfo[1].challengesCompleted + "/" + carInfo.unlockInfo[1].challengesTotal;
        challengeBuyViewIcon.spriteName = carInfo.unlockInfo[1].iconUnlockOptionName;
        buyCarButton.SetActive(false);

        if (carInfo.unlockInfo[0].playerMoney
            < carInfo.unlockInfo[0].carPrice)
        {
            buyPackButton.SetActive(false);
            buyCreditsButton.SetActive(true);
        }
        else
        {
            buyPackButton.SetActive(true);
            buyCreditsButton.SetActive(false);
        }

        creditsLabel.text = "" + carInfo.unlockInfo[0].playerMoney + "/" + carInfo.unlockInfo[0].carPrice;

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(true);
    }

    private void SetPuchaseOnlyChallengeView(CarEntryInfo carInfo)
    {
        challengeProgressButton.SetActive(true);
        playerChallengeProgressLabel.text = "" + carInfo.unlockInfo[0].challengesCompleted + "/" + carInfo.unlockInfo[0].challengesTotal;
        challengeBuyViewIcon.spriteName = carInfo.unlockInfo[0].iconUnlockOptionName;
        buyCarButton.SetActive(false);
        buyPackButton.SetActive(false);
        buyCreditsButton.SetActive(false);
        // Hides the credits label's whole object, not just its text, since this view has no price
        // to show.
        creditsLabel.gameObject.SetActive(false);

        unlockedView.SetActive(false);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(true);
    }


    /// <summary>
    /// Builds the text for one challenge row. Count-type kinds (Collectables, Crasheable, Radar,
    /// Trial) are rounded to whole numbers, and Distance values are passed to
    /// Converter.MetersToCurrentUnits as meters. Any other kind, such as None, leaves the label
    /// text empty, but the bar is still set.
    /// </summary>
    private void SetIndividualChallenge(Challenge challengeOption, string challengeIconName, float challengeProgress, float challengeObjective
                                        , UIProgressBar progressBar, UISprite challengeSprite, UILabel challengeLabel)
    {
        string challengeProgressLabel = string.Empty;
        float progress;
		
        switch (challengeOption)
        {
            case Challenge.Collectables:
                // Convert.ToInt32 rounds a float to the nearest integer with ties going to even,
                // so 6.5 gives 6 and 7.5 gives 8.
                int collectablesProgress = Convert.ToInt32(challengeProgress);
                int collectablesObjective = Convert.ToInt32(challengeObjective);
                challengeProgressLabel = "" + collectablesProgress + "/" + collectablesObjective;
                break;
			
            case Challenge.Crasheable:
                int crashableProgress = Convert.ToInt32(challengeProgress);
                int crashableObjective = Convert.ToInt32(challengeObjective);
                challengeProgressLabel = "" + crashableProgress + "/" + crashableObjective;
                break;
			
            case Challenge.Distance:
                string distanceProgress = Converter.MetersToCurrentUnits(challengeProgress, false, false);
                string distanceObjective = Converter.MetersToCurrentUnits(challengeObjective, false, false);
                challengeProgressLabel = "" + distanceProgress + "/" + distanceObjective;
                break;
			
            case Challenge.Radar:
                int radarProgress = Convert.ToInt32(challengeProgress);
                int radarObjective = Convert.ToInt32(challengeObjective);
                challengeProgressLabel = "" + radarProgress + "/" + radarObjective;
                break;
			
            case Challenge.Trial:
                int trialProgress = Convert.ToInt32(challengeProgress);
                int trialObjective = Convert.ToInt32(challengeObjective);
                challengeProgressLabel = "" + trialProgress + "/" + trialObjective;
                break;
			
            default:
                break;
        }
		
        // A missing label is tolerated, but progressBar must be assigned.
        if (challengeLabel != null)
        {
            challengeLabel.text = challengeProgressLabel;
        }
		
        // The fraction is the bar value: 7 of 20 collectables gives 0.35.
        progress = challengeProgress / challengeObjective;
        progressBar.value = progress;
    }

    //buttons
    public void OnButtonBuyCreditsClicked()
    {
        // Outside the 1Menu scene, the game GUI opens the task screen and leaves the pause menu;
        // in 1Menu, the menu GUI shows the offers panel. Both paths hide the parent panel
        // afterwards.
        Manager.Instance.carUnlockedId = CarId;
        if (Application.loadedLevelName != "1Menu")
        {
            Manager.Instance.guiGameLogic.OpenCompleteTask();
            Manager.Instance.guiGameLogic.ActivePauseMenu(false);
        }
        else
        {
            Manager.Instance.guiMenuLogic.ShowOffersPanel(true);
        }
		
		
        patherPanel.GetComponent<PanelUnlockCars>().HidePanel();
    }

    public void OnButtonBuyCarClicked()
    {
        ShowCarAtGarage();
    }

    public void OnButtonBuyPackClicked()
    {
        // Both manager ids get this car. The pack store is always opened through guiMenuLogic, but
        // the pause menu and parent panel are closed only outside 1Menu.
        Manager.Instance.indexLastCarInstantiate = CarId;
        Manager.Instance.carUnlockedId = CarId;
        if (Application.loadedLevelName != "1Menu")
        {
            Manager.Instance.guiGameLogic.ActivePauseMenu(false);
            patherPanel.GetComponent<PanelUnlockCars>().HidePanel();
        }
        Manager.Instance.guiMenuLogic.OpenPackStore(infoCar.purchasablePack);
    }

    public void OnButtonShowCollectablesClicked()
    {
        patherPanel.GoToCollectables();
    }

    public void OnButtonShowChallengesClicked()
    {
        patherPanel.GoToChallenges();
    }

    public void ShowCarAtGarage()
    {
        // Written before the scene branch, so the id is set whether the game GUI returns to the
        // menu or the menu GUI loads the unlocked car.
        Manager.Instance.carUnlockedId = CarId;
        if (Application.loadedLevelName != "1Menu")
        {
            Manager.Instance.guiGameLogic.BackToMenu();
        }
        else
        {
            Manager.Instance.guiMenuLogic.LoadUnlockedCar();
        }

        patherPanel.GetComponent<PanelUnlockCars>().HidePanel();
    }


    /// <summary>
    /// Returns the row to a blank unlocked view with "0/0" labels and empty bars. infoCar is null
    /// afterwards, so Init must run again before the pack button is used.
    /// </summary>
    public void SetToDefault()
    {
        if (carIcon != null)
        {
            carIcon.spriteName = string.Empty;
        }
        CarId = 0;
        infoCar = null;
		
        unlockedView.SetActive(true);
        oneChallengeView.SetActive(false);
        twoChallengeView.SetActive(false);
        buyCarView.SetActive(false);

        OneChallengeLabel.text = "0/0";
			
        TwoChallengeLabelOne.text = "0/0";
        TwoChallengeLabelTwo.text = "0/0";

        creditsLabel.text = "0/0";
        playerChallengeProgressLabel.text = "0/0";

        progressBarOneChallenge.value = 0f;
        progressBarTwoChallengeOne.value = 0f;
        progressBarTwoChallengeTwo.value = 0f;
    }
}
