/*
 * Fills one collectables row with the car icon, a "got / total" label and the matching progress
 * bar.
 */
using UnityEngine;

public class CollectableEntryBehaviour : MonoBehaviour
{
    public UISprite carIcon;

    public UILabel progress;
    public UIProgressBar progressBar;

    public void Init(CollectablesEntryInfo info)
    {
        carIcon.spriteName = info.collectableIconName;

        progress.text = "" + info.collectablesGot + " / " + info.collectablesTotal;

        // The float cast avoids integer division: 3 of 8 gives 0.375.
        progressBar.value = (float)info.collectablesGot / info.collectablesTotal;

    }
}
