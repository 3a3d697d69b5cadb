/*
 * Stores the card collection in PlayerPrefs behind a lazily created singleton: one integer per
 * card key, a running "totalcollect" count, and the last newly unlocked index in a static field.
 * Card names arrive as 1-based numbers and are stored under 0-based keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class ApplicationData {

	public static int LastUnlockedShell = -1;
	/// <summary>
	/// Maps each faction name to an index from 0 to 7.
	/// </summary>
	public readonly Dictionary<string, int> FactionId = new Dictionary<string, int>()
	{
		{"lightside", 0},
        {"darkside", 1},
        {"aliens", 2},
        {"droids", 3},
        {"resistance", 4},
        {"firstorder", 5},
        {"lightsabers", 6},
        {"solo", 7},
	};

    private static ApplicationData _instance;
    public static ApplicationData Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            else
            {
                _instance = new ApplicationData();
                return _instance;
            }
        }
    }

    #region Unlock

    bool SaveUnlockedCard(string name)
    {
		// int.Parse throws for a non-numeric name; "5" is stored under key "4".
		var newID = (int.Parse (name) - 1);
		name = newID.ToString ();

        // Only the first unlock of a key raises the total, sets LastUnlockedShell and returns
        // true; repeating "5" returns false and changes nothing.
        if (PlayerPrefs.GetInt(name.ToLower(), 0) == 0)
        {
            PlayerPrefs.SetInt("totalcollect", PlayerPrefs.GetInt("totalcollect", 0) + 1);
            PlayerPrefs.SetInt(name.ToLower(), 1);
			LastUnlockedShell = newID;
            return true;
        }

        return false;
    }

    #endregion

    public void DeleteCards()
    {
        // Removes every PlayerPrefs key, not only card keys.
        PlayerPrefs.DeleteAll();
    }

    public int GetTotalCollected()
    {
        return PlayerPrefs.GetInt("totalcollect", 0);
    }

    public int GetCollectibleCount(string name)
    {
        // Returns 0 for a name never stored.
        return PlayerPrefs.GetInt(name.ToLower(), 0);
    }

    public bool SetCardUnlocked(string name)
    {
        return SaveUnlockedCard(name);
    }

    public void CollectibleCaught(string name)
    {
        string customEvent = "Collectible Caught";
        var parameters = new Dictionary<string, object>();
        parameters.Add("SmurfName", name);
        Analytics.CustomEvent(customEvent, parameters);
        // Adds one to the stored count (0 if absent).
        PlayerPrefs.SetInt(name.ToLower(), PlayerPrefs.GetInt(name.ToLower()) + 1);
    }

    private void SaveCollectiblePool(List<string> collectiblePoolList)
    {
        for (int i = 0; i < collectiblePoolList.Count; i++)
        {
            // Keys are the prefix followed by the list index, from 0 to Count - 1.
            PlayerPrefs.SetString("pooledSmurf" + i, collectiblePoolList[i]);
        }
    }
}
