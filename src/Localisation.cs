/*
 * On first lookup, loads a French or English JSON string table from Resources, then returns the
 * entry for a key, or the key itself when there is no entry.
 */
using Prime31;
using UnityEngine;
using System.Collections.Generic;


public static class Localisation
{
	static private bool bInit = false;
    static Dictionary<string, object> dicLoc = null;
	 

    static public void Init()
    {
        TextAsset file;
        if (Application.systemLanguage == SystemLanguage.French)
        {
            file = (TextAsset)Resources.Load("HUD/Localisation/fr", typeof(TextAsset));
        }
        else
        {
            file = (TextAsset)Resources.Load("HUD/Localisation/en", typeof(TextAsset));
        }
        // A missing file leaves bInit false, so each GetLoc tries the load again.
        if (file == null)
            return;

        dicLoc = JsonExtensions.dictionaryFromJson(file.text);

        bInit = true;
    }

    static public string GetLoc(string id)
    {
        if (bInit == false)
            Init();

        if (dicLoc != null && dicLoc.ContainsKey(id))
            return dicLoc[id].ToString();

        return id;
    }
}
