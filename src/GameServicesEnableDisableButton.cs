/*
 * On Awake, sets the sprite name and stores the assigned GUIGameButton's function. When neither a
 * GUIGameButton nor a UIButton is assigned, it logs an error.
 */
using UnityEngine;

public class GameServicesEnableDisableButton : MonoBehaviour 
{
    public UISprite sp;
    public GUIGameButton button;
    public GUIGameButton.GameButtonFunction disabledFunction;
    public UIButton uiButton;
    
    private GUIGameButton.GameButtonFunction _function;
    private string SPRITE_NAME = "play_games"; 
    private string DISABLE_SPRITE_NAME = "play_games";

    void Awake()
    {   
        sp.spriteName = SPRITE_NAME;

        if (button != null)
        {              
            _function = button.function;
        }
        else
        {
            if (uiButton == null)
                Debug.LogError("NULL REFERENCE - GUiGame Button or UIButton needed");
        }
    }
}
