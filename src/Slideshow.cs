/*
 * Advances a grid of slides on its own: DoSlide waits slideTime, then centers the next child and
 * wraps to the first. Pressing an element stops the cycle, and releasing restarts it after twice
 * slideTime. The first centering after a release sets the index to the element that was centered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(UIGrid))]
public class Slideshow : MonoBehaviour
{
	UICenterOnChild centerer;
	public float slideTime = 1;
	int shownElementIndex = 0;
	public List<Transform> gridElements = new List<Transform>();
	UIDragScrollView dragScrollView;

	public UIGrid bulletsGrid;

	public GameObject bulletPrefab;
	
	void OnEnable()
	{
		UIGrid grid = GetComponent<UIGrid>();
		grid.Reposition();
		gridElements = grid.GetChildList();
		centerer = NGUITools.AddMissingComponent<UICenterOnChild>(gameObject);
		centerer.onCenter += this.OnCentered;
		StartCoroutine("DoSlide");
	}
	
	void OnDisable()
	{
		StopCoroutine("DoSlide");
		centerer.onCenter -= this.OnCentered;
	}
	
	public void Refresh()
	{
		StopCoroutine ("DoSlide");
		UIGrid grid = GetComponent<UIGrid>();
		grid.Reposition();
		gridElements = grid.GetChildList();
		
		StartCoroutine ("DoSlide");
	}
	
	IEnumerator DoSlide()
	{
		while (enabled)
		{
			// Until a valid element has been centered, the loop waits one frame per step, so it
			// passes quickly over inactive or destroyed children.
			if (isValidElement)
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(slideTime));
			else
				yield return null;

			// Wraps with the child count: with 4 children, index 3 goes to 0. The grid needs at
			// least one child here.
			shownElementIndex = (++shownElementIndex) % gridElements.Count;
			
			Transform center = gridElements[shownElementIndex];
			
			// An inactive or destroyed child is skipped; the index still moves on, but nothing is
			// centered.
			if (center && center.gameObject.activeSelf)
			{
				isValidElement = true;
				centerer.CenterOn(center);
			}
		}
	}
	
	public void OnElementPress()
	{
		StopCoroutine("DoSlide");
		StopCoroutine("OnReleaseLogic");
	}
	
	public void OnElementRelease()
	{
		justReleased = true;
		StopCoroutine("OnReleaseLogic");
		StartCoroutine("OnReleaseLogic");
	}
	
	IEnumerator OnReleaseLogic()
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(slideTime*2));
		StopCoroutine("DoSlide");
		// Restarting DoSlide resets its wait, so the next automatic move comes a full slideTime
		// after this delay.
		StartCoroutine("DoSlide");
	}
	
	bool isValidElement = false;
	
	public void OnElementClick(InfoCar.PurchasablePack carPackId)
	{
		Manager.Instance.storeInitData.packID = carPackId;
		Manager.Instance.storeInitData.packStoreFromPause = true;
		Manager.Instance.guiGameLogic.OpenStore(null);
	}
	
	public void OnElementClickPack(InfoPack pack)
	{
		Manager.Instance.storeInitData.packID = pack.packId;
		Manager.Instance.storeInitData.pack = pack;
		Manager.Instance.storeInitData.packStoreFromPause = true;
		Manager.Instance.guiGameLogic.OpenStore(null);
	}
	
	bool justReleased = false;
	
	void OnCentered(GameObject element)
	{
		// Only the first centering after a release changes the index, so the slideshow goes on
		// from the element the user dragged to.
		if (justReleased)
		{
			justReleased = false;
			shownElementIndex = gridElements.IndexOf(element.transform);
		}
	}
	
	void SetupBullets()
	{
		
	}
	
	void UpdateBullets()
	{
		
	}
}
