/*
 * An NGUI button that lets a press follow the finger. When a drag moves onto another object, the
 * press is handed over to that object, so sliding across a list moves the pressed look instead of
 * leaving it on the first button.
 */
using UnityEngine;

//Perfect for buttons that want to scroll vertically
// Use this script instead of UIButton and assign your button to the drag scroll view script. 
public class UISlideButton : UIButton
{
    protected override void OnDragOver()
    {
        RedirectDragOver();
    }

    /// <summary>
    /// Left empty to override UIButton's drag-out handling, so leaving this button does not reset
    /// its state; RedirectDragOver does the release instead.
    /// </summary>
    protected override void OnDragOut()
    {
    }

    void RedirectDragOver()
    {
        GameObject currentGO = UICamera.currentTouch.current;
		// Skips when the touch is over nothing or still over the pressed object. Otherwise the old
		// target is released before the new one is pressed, so only one object is ever in the
		// pressed state.
		if (currentGO != null && currentGO != UICamera.currentTouch.pressed)
        {
            UIButton button;

            //Fake the OnPress:false for all components of the currently pressed target
            button = UICamera.currentTouch.pressed.GetComponent<UIButton>();
            if (button != null) button.SetState(UIButtonColor.State.Normal, false);
			UICamera.currentTouch.pressed.SendMessage("OnPress", false ,SendMessageOptions.DontRequireReceiver);


            //Redirect pressed target to current target
            UICamera.currentTouch.pressed = UICamera.currentTouch.current;


            //Fake the OnPress:true for all components of the current target
            button = UICamera.currentTouch.pressed.GetComponent<UIButton>();
            if (button != null) button.SetState(UIButtonColor.State.Pressed, false); //Check if current component is UIButton
			UICamera.currentTouch.pressed.SendMessage("OnPress",true,SendMessageOptions.DontRequireReceiver);
            
            
        }
    }
}
