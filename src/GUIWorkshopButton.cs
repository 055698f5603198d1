using UnityEngine;

/// <summary>
/// NGUI button of the workshop screen: NGUI's click reaches OnClick, which runs the chosen
/// workshop action on GUIWorkshopLogic. A SelectColor button tries colors[colorIndex].
/// </summary>
public class GUIWorkshopButton : MonoBehaviour
{
	public enum WorkshopButtonFunction
	{
		None = -1,
		SelectColor,
		PaintForCredits,
		ShowVideoRewardForPaint,
		HideOffersPanel,
		BackToDriving
	}

	public WorkshopButtonFunction function;
	public int colorIndex;

	private GUIWorkshopLogic logic
	{
		get { return Manager.Instance.guiWorkshopLogic; }
	}

	public void OnClick()
	{
		switch (function)
		{
		case WorkshopButtonFunction.SelectColor:
			logic.SelectColor(colorIndex);
			break;
		case WorkshopButtonFunction.PaintForCredits:
			logic.PaintForCredits();
			break;
		case WorkshopButtonFunction.ShowVideoRewardForPaint:
			logic.ShowVideoRewardForPaint();
			break;
		case WorkshopButtonFunction.HideOffersPanel:
			logic.ShowOffersPanel(false);
			break;
		case WorkshopButtonFunction.BackToDriving:
			logic.BackToDriving();
			break;
		}
	}
}
