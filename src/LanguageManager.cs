/*
 * Loads localized UI strings and collectible details from XML TextAssets under
 * Resources/Localization and keeps them in static dictionaries. InitializeLanguage records the
 * language and fills the UI string table once, so later calls change CurrentLanguage but keep the
 * strings already loaded. GetString looks keys up in that table and returns text led by a prefix
 * character from the XML, which LocalizedText removes. CollectibleDetailList loads on first read
 * using CurrentLanguage at that moment, so the language should be set before it is read, and the
 * load needs ApplicationData.Instance for faction ids.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Vuforia;

public sealed class LanguageManager
{
    private LanguageManager()
    {
       // Runs once when the static _instance is initialized; it logs only whether the Vuforia
       // license key is non-empty.
       Debug.Log("Vuforia key configured: " + !string.IsNullOrEmpty(VuforiaConfiguration.Instance.Vuforia.LicenseKey));
    }

    private static readonly List<string> _specialFontList = new List<string>() { "Bulgarian", "Hungarian", "Czech", "Polish", "Romanian" };
    public static Font MyLocalizedFont = null;
    public static Font MyRegularFont = null;
    public static Font MyBoldFont = null;


    private static List<string> _collectibleNameList = null;
    private static Dictionary<string, CollectibleDetail> _collectibleDetailList = null;
    public struct CollectibleDetail
    {
        public string name { get; set; }
        public string description { get; set; }
        public int id { get; set; }
        public int faction { get; set; }
    }

    public static Dictionary<string, CollectibleDetail> CollectibleDetailList
    {
        get
        {
            // Built on first read and cached, so a later language change does not reload the
            // collectible details.
            if (_collectibleDetailList == null)
            {
                _collectibleDetailList = LoadCollectibleDetails();
            }
            return _collectibleDetailList;
        }
    }

    public static string CurrentLanguage = "French";

    /// <summary>
    /// Stored keys are lowercased, so callers must pass lowercase keys. A missing key returns
    /// "NMISSING" and an unloaded table returns "N"; after callers drop the first character these
    /// show as "MISSING" and an empty string.
    /// </summary>
    public string GetString(string key)
    {
        if (_languageDictionary != null)
        {
            if (_languageDictionary.ContainsKey(key))
            {
                return _languageDictionary[key];
            }
            else
            {
                return "N" + "MISSING";
            }
        }
        else
        {
            return "N";
        }
    }

    private static Dictionary<string, string> _languageDictionary = null;
    private static Dictionary<string, string> _UIDictionary = null;

    private static readonly LanguageManager _instance = new LanguageManager();

    public static LanguageManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public static void InitializeLanguage(string language)
    {
        Debug.Log("-*-*-*-*-*-*-* Initialize Language: " + language);
        CurrentLanguage = language;

        LoadLanguageXML(CurrentLanguage);
    }

    private static void LoadLanguageXML(string selectedLanguage)
    {
        // This guard makes the load one-time: calling InitializeLanguage again with another
        // language keeps the first language's strings.
        if (_languageDictionary != null) return;

        _languageDictionary = new Dictionary<string, string>();
            var languageXmlFile = Resources.Load("Localization/UI/" + selectedLanguage) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // If the resource for this language does not exist, languageXmlFile is null and this
            // line throws.
            xmlDoc.LoadXml(languageXmlFile.text);

            Debug.Log("Loaded language: " + selectedLanguage);

            // Expects the first <data> element to hold groups whose children are entries; each
            // entry's first attribute is the key and its first child supplies the text.
            XmlNode bibleNode = xmlDoc.GetElementsByTagName("data")[0];
            foreach (XmlNode t in bibleNode.ChildNodes) {
                foreach (XmlNode subT in t.ChildNodes) {
                    if (!_languageDictionary.ContainsKey(subT.Attributes[0].Value.ToLower())) {
                    // The value is the first character of the first child's first attribute, then
                    // that child's inner text; that leading character is the prefix callers strip.
                    _languageDictionary.Add(subT.Attributes[0].Value.ToLower(), subT.FirstChild.Attributes[0].Value.Substring(0, 1) + subT.FirstChild.InnerText);
                    }
                    else {
                    // On a duplicate key the first entry is kept and the later one is only logged.
                    Debug.Log("Check XML, Trying to add this element twice : " + subT.Attributes[0].Value.ToLower());
                  }
                }
        }
    }

    private static Dictionary<string, CollectibleDetail> LoadCollectibleDetails()
    {
        _collectibleDetailList = new Dictionary<string, CollectibleDetail>();
      
            var collectibleXmlFile = Resources.Load("Localization/CollectibleDetails/" + CurrentLanguage) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(collectibleXmlFile.text);

            XmlNodeList collectibleNodeList = xmlDoc.GetElementsByTagName("collectible");
            foreach (XmlNode childrenNode in collectibleNodeList)
            {
               int factionID;
               // An unknown faction name leaves factionID at 0, because TryGetValue sets the out
               // value to its default on failure.
               ApplicationData.Instance.FactionId.TryGetValue(childrenNode.Attributes["faction"].Value.ToLower(), out factionID);
               
                // Keyed by the lowercased id string while id holds the same text parsed as int; a
                // duplicate id makes Add throw and a non-numeric id makes int.Parse throw.
                _collectibleDetailList.Add(childrenNode.Attributes["id"].Value.ToLower(),
                    new CollectibleDetail()
                    {
                        name = childrenNode.Attributes["name"].Value,
                        description = childrenNode.Attributes["description"].Value,
                        id = int.Parse(childrenNode.Attributes["id"].Value),
                        faction = factionID
                    });
            }
            if (collectibleNodeList.Count <= 0)
                Debug.Log("Failed to load any collectible");
        return _collectibleDetailList;
    }
}
