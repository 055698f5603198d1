using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Class made to the PullDown button in the Achievements UI
/// </summary>
public class CollectablePullDownBehaviour : MonoBehaviour {
	
	/// <summary>
	/// Sprite names of the pull down button (pull up and pull down states)
	/// </summary>
	public const string pullDownButtonSpriteName = "icon_dropup";
	/// <summary>
	/// The constant names are crossed over: the "pull up" name holds the drop-down icon, and
	/// ShowPullDown sets it when the list is open.
	/// </summary>
	public const string pullUpButtonSpriteName = "icon_dropdown";
	
	public UIGrid collectableGrid;
	public UIGrid categoryGrid;
	
	public UISprite categoryButton;
	public UISprite categoryBackground;
	
	public TweenScale categoryBackgroundTween;
	public float tweenscaleDelay;
	
	
	public UISprite pullDownButtonSprite;
	
	/// <summary>
	/// True while this category's list is open. Show and Hide use it to decide which way the
	/// categories below must move.
	/// </summary>
	private bool toogle=false;
	private bool LastButton=false;
  // Offset to deal with the height of the background
  public float heightoffset=10f;

  /// <summary>
  /// Never read.
  /// </summary>
  private float worldToPixels = 0.0f;
	void Start () {
		//the first time the collectable panel is shown, we need to reposition the grid, so it's not missaligned
		collectableGrid.Reposition();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

/// <summary>
/// Method that is called when you press the pull down button in the achievements panel
/// If the panel is currently hidden, we call ShowPullDown() to see the collectables, otherwise
/// we call HidePullDown()
/// </summary>
public void OnButtonPullDownClicked () {
        // Each click flips the state, so one button opens and closes the same category.
        if (!toogle) {
		ShowPullDown();
	} else {
		HidePullDown();
	}
}


/// <summary>
/// Method to show the collecatbles panel
/// </summary>
public void ShowPullDown () {
	
	List<Transform> categoryList=categoryGrid.GetChildList();
	List<Transform> collectableList=collectableGrid.GetChildList();
	// Gives the expanded height together with the grid cell height. For example, 4 collectables at
	// a cell height of 50 with heightoffset 10 make 220.
	int numberOfCollectables=collectableList.Count;
	
	float heightPerCollectable=collectableGrid.cellHeight;



		//we change the sprite of the Display Pull Down Button
		pullDownButtonSprite.spriteName =pullUpButtonSpriteName;
		
		
		//the height of the background will be the heigth of the button added to the height of the list
		categoryBackground.height = categoryButton.height + System.Convert.ToInt32 (heightoffset*2 + numberOfCollectables*heightPerCollectable);
		                                                                    
		//we set the delays of the tweens
		collectableGrid.transform.GetComponent<TweenScale> ().delay = tweenscaleDelay;
		// The background grows at once. The collectables wait tweenscaleDelay, so they appear
		// inside an already growing box. HidePullDown reverses this order.
		categoryBackgroundTween.delay = 0;
		
		//we disable the buttons (so the user doesn't click them while we're animating)
		DisableButtons ();
                                                                    
		//we play the tweens forward
		collectableGrid.transform.GetComponent<TweenScale> ().PlayForward ();
		categoryBackgroundTween.PlayForward ();
                                                                    
		//we will reposition the grid after the animation finishes, to align the collectables 
		//with the background of the category
		collectableGrid.repositionNow = true;

	


                                                                    
		//we close the other categories at once, then move the buttons that are UNDER the current button
		int indexCaller = categoryGrid.GetIndex (transform);
		// The other categories close with inmediate=true, so they snap back before the buttons
		// below this one start their tween.
		int i;
		for (i=0; i<categoryList.Count; i++) {
			if (i!=indexCaller) {
				categoryList[i].GetComponent<CollectablePullDownBehaviour> ().HidePullDown (true);
			}

		}
	Vector3 targetPosition;
	Vector3 origin;
	// Must match the value HidePullDown uses. Otherwise categories drift a little further on each
	// open and close.
	float displacementOffset = heightoffset*2 + numberOfCollectables*heightPerCollectable;
	DisableButtons();
	// Only categories after this one in the grid move down. Those above keep their place.
	for (int j=indexCaller+1;j<categoryList.Count;j++){
		origin= categoryList[j].localPosition;
	
		targetPosition = new Vector3(origin.x,origin.y-displacementOffset,origin.z);
		TweenPosition tweenPos = TweenPosition.Begin(categoryList[j].gameObject, 0.5f,targetPosition);
		// Each moving category re-enables every collider when it finishes. With no category below,
		// they are re-enabled at once.
		tweenPos.AddOnFinished (EnableButtons);

	}
	if (indexCaller+1 >= categoryList.Count) {
		EnableButtons ();
	}
	
	// Set last, so the HidePullDown calls above see this category as still closed.
	toogle = true;
		    
}


    /// <summary>
    /// Method to Hide the collectables panel
    /// </summary>
    public void HidePullDown (bool inmediate=false) {



	
		// An already closed category does nothing. Calling it on every sibling therefore only
		// affects the one that is open.
		if (toogle) {
			List<Transform> categoryList = categoryGrid.GetChildList ();
			List<Transform> collectableList = collectableGrid.GetChildList ();
			int numberOfCollectables = collectableList.Count;
		
			float heightPerCollectable = collectableGrid.cellHeight;
		

			//we change the sprite of the Display Pull Down Button
			pullDownButtonSprite.spriteName = pullDownButtonSpriteName;
		
			//we set the delays of the tweens
			collectableGrid.transform.GetComponent<TweenScale> ().delay = 0;
			// This reverses the order used when opening. The collectables shrink first, then the
			// background follows after the delay.
			categoryBackgroundTween.delay = tweenscaleDelay;
		
			//we disable the buttons (so the user doesn't click them while we're animating)
			DisableButtons ();
		
			//we play the tweens in reverse
			collectableGrid.transform.GetComponent<TweenScale> ().PlayReverse ();
			categoryBackgroundTween.PlayReverse ();
		
			
			int indexCaller = categoryGrid.GetIndex (transform);
			Vector3 targetPosition;
			Vector3 origin;
			float displacementOffset = heightoffset*2 + numberOfCollectables * heightPerCollectable;
			// The immediate path does not disable the buttons again or add a finish callback. The
			// animated open that called it re-enables them.
			if(!inmediate){
				DisableButtons();}
			for (int j=indexCaller+1; j<categoryList.Count; j++) {
				origin = categoryList [j].localPosition;
				// This moves the categories back up by the same amount they were lowered when the
				// list opened.
				targetPosition = new Vector3 (origin.x, origin.y + displacementOffset, origin.z);
				if(!inmediate){
					TweenPosition tweenPos = TweenPosition.Begin (categoryList [j].gameObject, 0.5f, targetPosition);
					tweenPos.AddOnFinished (EnableButtons);
				}
				else{
					categoryList[j].localPosition = targetPosition;
				}
			

			}
			// With no category below, no tween re-enables the buttons.
			if (indexCaller+1 >= categoryList.Count) {
				EnableButtons ();
			}
		}

		
		// Reset even when the list was already closed.
		toogle = false;
		
}

/// <summary>
/// Method to DisableAchievement Button of the category.
/// This means that the user cannot click the button (Used when animating)
/// </summary>
public void DisableButtons () {
	
	List<Transform> categoryList=categoryGrid.GetChildList();
	
	// Every category needs a BoxCollider2D, or GetComponent returns null and this throws.
	foreach (Transform category in categoryList) {
		category.GetComponent<BoxCollider2D> ().enabled = false;
	}
}



/// <summary>
/// Method to Enable Achievement Button of the category.
/// This means that the user can click the button (Used when buttons are not animating)
/// </summary>
public void EnableButtons () {
	List<Transform> categoryList=categoryGrid.GetChildList();
	
	foreach (Transform category in categoryList) {
		category.GetComponent<BoxCollider2D> ().enabled = true;
	}
}

}
