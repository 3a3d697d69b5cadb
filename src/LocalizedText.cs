/*
 * On Start, sets the sibling Text to the localized string for Key, dropping GetString's leading
 * prefix character.
 */
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class LocalizedText : MonoBehaviour {

    public string Key;

    private void Start()
    {
        if (Key != string.Empty)
        {
            GetComponent<Text>().text = LanguageManager.Instance.GetString(Key.ToLower()).Substring(1);
        }
    }
}
