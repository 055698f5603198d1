using UnityEngine;

public class CollectableEntryBehaviour : MonoBehaviour
{
    public UISprite carIcon;

    public UILabel progress;
    public UIProgressBar progressBar;

    public void Init(CollectablesEntryInfo info)
    {
        carIcon.spriteName = info.collectableIconName;

        int progressTmp = info.collectablesGot;
        int targetTmp = info.collectablesTotal;

        progress.text = "" + progressTmp + " / " + targetTmp;

        // A zero total gives NaN or Infinity on the bar.
        float progressFromRange = (float)progressTmp / (float)targetTmp;

        progressBar.value = progressFromRange;

    }
}
