using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The language picker. Its buttons are named by language file; the chosen one has its Outline
/// on.
/// </summary>
public class LanguageOutline : MonoBehaviour
{
    public static LanguageOutline instance;

    private void Awake()
    {
        instance = this;
        if (LangManager.currentLangStrings != null)
            LangChanged(LangManager.currentLangStrings.Language);
    }

    public static void LangChanged(string language)
    {
        foreach (Transform button in instance.transform)
        {
            Outline outline = button.GetComponent<Outline>();
            if (outline)
                outline.enabled = button.name == language;
        }
    }
}
