/*
 * Shows this object's renderer only when the active language equals TargetLanguage. The check runs
 * once at Start, so a later language change does not update it.
 */
using UnityEngine;

[AddComponentMenu("Menu/Language Disabler")]
public class LanguageDisabler : MonoBehaviour
{
    public Language TargetLanguage;

    void Start()
    {
        if (CurrentLanguage.ActiveLanguage != TargetLanguage)
        {
            gameObject.renderer.enabled = false;
        }
        else
        {
            gameObject.renderer.enabled = true;
        }
    }
}
