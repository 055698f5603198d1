/*
 * One toggle per language. Each enabled toggle registers in Manager.Instance.allLanguages, and a
 * click sets that language and refreshes every registered toggle, so the selected toggle shows at
 * full alpha and the others at 0.3.
 */
using UnityEngine;

public class LanguageToggleButton : MonoBehaviour 
{
    
    public SettingsManager.Language language;
    UIButton button;

    void OnEnable()
    {
        button = GetComponent<UIButton>();
        Manager.Instance.allLanguages.Add(this);
        UpdateSprite();
    }

    void OnDisable()
    {
        if(Manager.Instance)
            Manager.Instance.allLanguages.Remove(this);
    }

    void OnClick()
    {
        SettingsManager.SetLanguage(language);
        Localization.language = language.ToString();
        UpdateLanguagesSprites();
    }

    void UpdateSprite()
    {
        bool active = Manager.Instance.language == language;

        Color c = button.defaultColor;
        c.a = active?1.0f: 0.3f ;
        button.defaultColor = c;
    }

    void UpdateLanguagesSprites()
    {
        Manager.Instance.allLanguages.ForEach((toggle) =>
        {
            toggle.UpdateSprite();
        });
    }
}
