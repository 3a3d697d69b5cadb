/*
 * Starts localization once per run: the static IsInit flag blocks repeat calls from every
 * instance, and the language loads in a coroutine after a 0.1 second delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class LocalizationSelector : MonoBehaviour
{
    public static bool IsInit = false;
    public string Language = "English";

    public void InitializeLocalization()
    {
        if (!IsInit)
            StartCoroutine(InitCR());
    }

    private IEnumerator InitCR()
    {
        IsInit = true;
        yield return new WaitForSeconds(.1f);
        LanguageManager.InitializeLanguage(Language);
    }
}
