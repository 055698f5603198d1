/*
 * Shows a sprite for the current language and can step through the SettingsManager.Language names.
 * On enable it finds where the current language sits among the enum names and picks a sprite from
 * that position. UpdateLogic moves to the next name, wrapping around, and applies it to the
 * settings and to Localization.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour 
{
    public UISprite spriteAux;
    public enum Type { Flag, Title, Store }
    private string[] languagesSupported;

    private const string PREFIX_SPRITE = "flag_";
    private const string PREFIX_TITLE = "Sp_LabelTitle_";
    private const string PREFIX_TITLE_STORE = "Sp_LabelTitleStore_";

    public Type type;
    public UISprite spLanguage;
    
    void OnEnable()
    {
        languagesSupported = System.Enum.GetNames(typeof(SettingsManager.Language));
        
        string currentLanguage = Manager.Instance.language.ToString();
        for (int i = 0, imax = languagesSupported.Length; i != imax; ++i)
        {
            if (currentLanguage == languagesSupported[i])
            {
                // If no name matches, currentIndex keeps its previous value, which is 0 on the
                // first enable.
                currentIndex = i;
                break;
            }
        }

        UpdateGUI();
    }

    /// <summary>
    /// A click only logs and calls YAdsController.Exit; it does not change the language.
    /// </summary>
    void OnClick()
    {
        Debug.Log("LanguageButton==============OnClick()");
        YAdsController.Exit();
    }

    private int currentIndex = 0;

    void UpdateLogic()
    {
        currentIndex++;

        // The modulo wraps around: with three names, currentIndex rising to 3 gives 3 % 3 = 0,
        // which picks the first name again.
        string selectedLanguage = languagesSupported[currentIndex % languagesSupported.Length];
        
        // The name is parsed case-insensitively, and the same name is passed to Localization.
        SettingsManager.SetLanguage((SettingsManager.Language)System.Enum.Parse(typeof(SettingsManager.Language), selectedLanguage, true));
        Localization.language = selectedLanguage;
    }

    /// <summary>
    /// Sprite names are a prefix plus the lowercase language name, so Flag with English gives
    /// flag_english.
    /// </summary>
    void UpdateGUI()
    {
        string spriteName = string.Empty;
        switch (type)
        {
            case Type.Flag:
                {
                    spriteName = PREFIX_SPRITE + languagesSupported[currentIndex % languagesSupported.Length].ToLower();
                }
                break;
            case Type.Title:
                {
                    spriteName = PREFIX_TITLE + languagesSupported[currentIndex % languagesSupported.Length].ToLower();
                }
                break;
            case Type.Store:
                {
                    // Store uses the store prefix only for English, giving
                    // Sp_LabelTitleStore_english; any other language falls back to the plain title
                    // prefix.
                    if (languagesSupported[currentIndex % languagesSupported.Length].ToLower() == "english")
                    {
                        spriteName = PREFIX_TITLE_STORE + languagesSupported[currentIndex % languagesSupported.Length].ToLower();
                    }
                    else
                    {
                        spriteName = PREFIX_TITLE + languagesSupported[currentIndex % languagesSupported.Length].ToLower();
                    }
                }
                break;
            default:
                {
                    spriteName = PREFIX_SPRITE + languagesSupported[currentIndex % languagesSupported.Length].ToLower();
                }
                break;
        }
        spLanguage.spriteName = spriteName;
    }
}
