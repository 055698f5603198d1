/*
 * Checks the menu's expanding category lists and the pack slideshow. Categories builds a main
 * camera and two categories under one shared grid, filling each public UIGrid, UISprite,
 * TweenScale and GameObject field of the behaviour by reflection. A field named categoryGrid
 * points at the shared grid, and the rows grid gets two 40-high rows. The two category tests open
 * and close the first category, expecting the second to move down by 100 and back, then toggle the
 * last one twice. The slideshow test checks automatic advance and that a held press stops it.
 */
using UnityEngine;
using Xunit;

public class PullDownTests : HostTest
{
	/// <summary>
	/// A tab's list of categories under one grid; each category has a grid of two rows.
	/// </summary>
	private static T[] Categories<T>() where T : Component
	{
		GameObject camera = new GameObject("MainCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 1f;
		UIGrid categories = new GameObject("categories").AddComponent<UIGrid>();
		T[] result = new T[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject category = GameStart.Child(categories.gameObject, "category" + i);
			// The collider is added before deactivation; the tests read it to see whether a
			// category can be clicked.
			category.AddComponent<BoxCollider2D>();
			// Inactive so the reflected fields are set before the behaviour starts.
			category.SetActive(false);
			T pullDown = category.AddComponent<T>();
			// GetFields without flags returns only public fields, so non-public ones are left
			// unset.
			foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
			{
				if (field.FieldType == typeof(UIGrid))
				{
					// Every other UIGrid field gets its own child grid named after the field.
					field.SetValue(pullDown, field.Name == "categoryGrid" ? categories : GameStart.Child(category, field.Name).AddComponent<UIGrid>());
				}
				else if (field.FieldType == typeof(UISprite) || field.FieldType == typeof(TweenScale))
				{
					field.SetValue(pullDown, GameStart.Child(category, field.Name).AddComponent(field.FieldType));
				}
				else if (field.FieldType == typeof(GameObject))
				{
					field.SetValue(pullDown, GameStart.Child(category, field.Name));
				}
			}
			// The rows grid field is named challengeGrid on the challenge behaviour and
			// collectableGrid otherwise.
			UIGrid rows = (UIGrid)typeof(T).GetField(typeof(T) == typeof(ChallengePullDownBehaviour) ? "challengeGrid" : "collectableGrid").GetValue(pullDown);
			rows.cellHeight = 40f;
			rows.gameObject.AddComponent<TweenScale>();
			GameStart.Child(rows.gameObject, "row0");
			GameStart.Child(rows.gameObject, "row1");
			category.SetActive(true);
			result[i] = pullDown;
		}
		return result;
	}

	/// <summary>
	/// The last category has nothing below it to move; the list stays clickable.
	/// </summary>
	private static void OpenAndCloseTheLast(System.Action click, Component first)
	{
		for (int i = 0; i < 2; i++)
		{
			click();
			Host.Run(30);
			// The first category stays clickable through each toggle, since nothing below the last
			// one needs to move.
			Assert.True(first.GetComponent<BoxCollider2D>().enabled);
		}
	}

	[Fact]
	public void ChallengeCategoryOpensItsRowsAndMovesTheNextOneDown()
	{
		BootToMenu();
		ChallengePullDownBehaviour[] categories = Categories<ChallengePullDownBehaviour>();
		Host.Frame();
		float closed = categories[1].transform.localPosition.y;
		categories[0].OnButtonPullDownClicked();
		Assert.Equal(ChallengePullDownBehaviour.pullUpButtonSpriteName, categories[0].pullDownButtonSprite.spriteName);
		// Once the first category opens, the one below can't be clicked until its move finishes 30
		// frames later.
		Assert.False(categories[1].GetComponent<BoxCollider2D>().enabled);
		Host.Run(30);
		// The second category is expected 100 units lower, and back at its closed height after
		// closing.
		Assert.Equal(closed - 100f, categories[1].transform.localPosition.y, 2);
		Assert.True(categories[1].GetComponent<BoxCollider2D>().enabled);

		categories[0].OnButtonPullDownClicked();
		Host.Run(30);
		Assert.Equal(ChallengePullDownBehaviour.pullDownButtonSpriteName, categories[0].pullDownButtonSprite.spriteName);
		Assert.Equal(closed, categories[1].transform.localPosition.y, 2);

		OpenAndCloseTheLast(categories[1].OnButtonPullDownClicked, categories[0]);
	}

	[Fact]
	public void CollectableCategoryOpensItsRowsAndMovesTheNextOneDown()
	{
		BootToMenu();
		CollectablePullDownBehaviour[] categories = Categories<CollectablePullDownBehaviour>();
		Host.Frame();
		float closed = categories[1].transform.localPosition.y;
		categories[0].OnButtonPullDownClicked();
		Host.Run(30);
		Assert.Equal(closed - 100f, categories[1].transform.localPosition.y, 2);
		categories[0].OnButtonPullDownClicked();
		Host.Run(30);
		Assert.Equal(closed, categories[1].transform.localPosition.y, 2);

		OpenAndCloseTheLast(categories[1].OnButtonPullDownClicked, categories[0]);
	}

	[Fact]
	public void PackSlideshowAdvancesByItselfAndWaitsWhileHeld()
	{
		GameObject slidesObject = new GameObject("packs");
		slidesObject.SetActive(false);
		slidesObject.AddComponent<UIGrid>();
		for (int i = 0; i < 3; i++)
		{
			GameStart.Child(slidesObject, "pack" + i);
		}
		Slideshow slides = slidesObject.AddComponent<Slideshow>();
		slidesObject.SetActive(true);
		// The test adds no UICenterOnChild; it is expected to exist on the object once the
		// slideshow starts.
		UICenterOnChild centerer = slidesObject.GetComponent<UICenterOnChild>();
		Host.Run(2);
		// Two frames in, the second pack is centred; 33 more move on to the third.
		Assert.Equal("pack1", centerer.centeredObject.name);
		Host.Run(33);
		Assert.Equal("pack2", centerer.centeredObject.name);

		slides.OnElementPress();
		slides.OnElementRelease();
		Host.Run(30);
		// A press with no release, held for 90 frames, keeps the third pack centred.
		slides.OnElementPress();
		Host.Run(90);
		Assert.Equal("pack2", centerer.centeredObject.name);
	}
}
