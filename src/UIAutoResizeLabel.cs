using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[RequireComponent(typeof(UILabel))]
public class UIAutoResizeLabel : MonoBehaviour
{
    UILabel label;

    [SerializeField]
    private UIWidget sprite;
    [SerializeField]
    private UIWidget centerIn;

    public int spacing = 16;

    public void RecenterInParent()
    {
        if (!label)
            label = GetComponent<UILabel>();

        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        sprite.transform.parent = label.transform;

        float parentWidth = centerIn.width;
        float childWidth = label.width + spacing + sprite.width;
        float dif = (parentWidth - childWidth) * 0.5f;

        float labelX = centerIn.transform.localPosition.x - parentWidth * 0.5f + dif + label.width * 0.5f;
        float spriteX = (label.width * 0.5f) + spacing + sprite.width * 0.5f;

        label.transform.localPosition = new Vector3(labelX, label.transform.localPosition.y);
        sprite.transform.localPosition = new Vector3(spriteX, sprite.transform.localPosition.y);

        label.MakePixelPerfect();
    }
}
