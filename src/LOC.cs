/*
 * At startup, loads one JSON file of phrase translations from Resources and serves lookups through
 * the static _ method. That method returns the key itself when no translation exists.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


[System.Serializable]
public class LocalisationFile
{
    public SystemLanguage language;
    public string fileName;
}

public class LOC : MonoBehaviour
{
    public static LOC instance;
    [SerializeField] LocalisationFile[] localisationFiles;
    [SerializeField] string defaultFileName;

    Dictionary<string, string> currentDictionary = new Dictionary<string, string>();

    const string LOCALIZATION_DIR = "localization/";
    string currentLocalKey;

    void Awake()
    {
        instance = this;
        instance.LoadPhrases(Application.systemLanguage);
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The first entry whose language matches picks the file, and otherwise defaultFileName is
    /// used. currentLocalKey keeps its value between calls, so a later call with an unmatched
    /// language reuses the earlier file.
    /// </summary>
    public void LoadPhrases(SystemLanguage language)
    {
        for (int c = 0; c < localisationFiles.Length; c++)
        {
            if (localisationFiles[c].language == language)
            {
                currentLocalKey = localisationFiles[c].fileName;
                break;
            }
        }

        if (currentLocalKey == null)
        {
            currentLocalKey = defaultFileName;
        }

        if (currentLocalKey != null)
        {
            TextAsset t = Resources.Load<TextAsset>(LOCALIZATION_DIR + currentLocalKey);
            if (t == null)
            {
                Debug.LogError("Couldn't load localization file for " + currentLocalKey);
                return;
            }

            var result = JSON.Parse(t.text);

            // Each top-level JSON key maps to its node's string value. Add throws on a key already
            // in the dictionary, and entries from earlier calls are kept.
            foreach(var res in result)
            {
                instance.currentDictionary.Add(res.Key, res.Value.Value);
            }

            Resources.UnloadAsset(t);
        }
    }

    /// <summary>
    /// Needs instance to be set by LOC.Awake first. A missing key is logged and returned unchanged:
    /// "Combo" with no entry yields "Combo".
    /// </summary>
    public static string _(string phrase)
    {
        if (instance.currentDictionary.ContainsKey(phrase))
        {
            return instance.currentDictionary[phrase];
        }
        else
        {
            Debug.Log(string.Format("Localizatoin for {0} not found in {1}", phrase, instance.currentLocalKey));
            return phrase;
        }

    }
}
