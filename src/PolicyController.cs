/*
 * Shows a one-time terms and privacy consent dialog to players whose system language is in the
 * listed set, and records the answer in PolicyVariable. Other languages skip the dialog and count
 * as accepted straight away. The dialog is a ModalWindow built from Params. Yes and No set
 * PolicyVariable, and link clicks are resolved against the inspector urls list. The window's
 * destruction saves a flag, so the dialog is not created on later starts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PolicyController : MonoBehaviour
{
    /// <summary>
    /// Prefix for SaveSystem keys; the shown flag lives under the prefix plus "Show".
    /// </summary>
    readonly string prefix = "Policy_";

    [Serializable]
    public class UrlItem
    {
        public string Id;
        public string Url;
    }

    WindowManager winManager;

    public List<UrlItem> urls;
 
    void Start()
    {
        winManager = Toolbox.GetManager<WindowManager>();

        if (IsUseGDPRPolicy())
        {
            // The flag is written only when the window is destroyed, so a dialog closed without an
            // answer still counts as shown. Once the flag is set, Start leaves PolicyVariable
            // untouched.
            if (!SaveSystem.Get<bool>(prefix + "Show"))
            {
                string txt =  LOC._("Please read and accept our <color=blue><link=\"LCKP\">Terms</link></color> and <color=blue><link=\"PK\">Privacy Policy</link></color> which set out the terms of use of our app and explain how we process your information including how you can exercise your privacy rights.");

                ModalWindow.Params @params = new ModalWindow.Params() { 
                    OnYes = OnAccept, 
                    OnNo = OnRefuse, 
                    OnTextUrlClick = OnUrlClick,
                    OnCloseWidow = OnCloseWindow,
                    Text = txt, 
                    TextYes = LOC._("Accept")};
                winManager.CreateWindow("Policy", ParamsSignal.Build(@params));
            }
        }
        else
        {   
            OnAccept();
        }
    }

    void OnCloseWindow()
    {
        SaveSystem.Set<bool>(prefix + "Show", true);
    }

    void OnAccept()
    {
        PolicyVariable.Instance.Value = true;
    }

    void OnRefuse()
    {
        PolicyVariable.Instance.Value = false;
    }

    void OnUrlClick(string id, string text)
    {
        // Link ids are matched case-insensitively by lowercasing both sides, so an id "Abc"
        // matches an entry with Id "abc"; an unknown id opens nothing.
        UrlItem result = urls.FirstOrDefault(x => (x.Id.ToLower() == id.ToLower()));
        if ( result != null )
        {
            Application.OpenURL(result.Url);
        }
    }
    
    bool IsUseGDPRPolicy()
    {
        bool result = false;

        // Decided by Application.systemLanguage alone: only the listed languages return true, and
        // every other language falls to default.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Bulgarian:
            case SystemLanguage.Czech:
            case SystemLanguage.Danish:
            case SystemLanguage.Dutch:
            case SystemLanguage.English:
            case SystemLanguage.Estonian:
            case SystemLanguage.Finnish:
            case SystemLanguage.French:
            case SystemLanguage.German:
            case SystemLanguage.Greek:
            case SystemLanguage.Hungarian:
            case SystemLanguage.Icelandic:
            case SystemLanguage.Italian:
            case SystemLanguage.Latvian:
            case SystemLanguage.Lithuanian:
            case SystemLanguage.Norwegian:
            case SystemLanguage.Polish:
            case SystemLanguage.Portuguese:
            case SystemLanguage.Romanian:
            case SystemLanguage.Slovak:
            case SystemLanguage.Slovenian:
            case SystemLanguage.Spanish:
            case SystemLanguage.Swedish:
                result = true;
            break;
            default: 
                result = false;
            break;
        }

        return result;
    }
}
