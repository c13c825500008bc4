/*
 * Decides once at start whether to ask the player for a store rating, using recorded scores and
 * the session count from AnalyticManager. A Yes answer opens the platform's store page. A No
 * answer shows a support window whose link opens the link id in the text. Both answers report the
 * answer and the reason code to analytics. The prompt is saved as shown, so it is not offered
 * again once the save flag exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RatemeController : MonoBehaviour
{
    public int minScoreP1;
    public int minCountSessionN1;
    public int minCountSessionN2;
    public float needMiddleMultiplier;   
    public string urlToAndroidMarket;
    public string urlToIosMarket;
    AnalyticManager analytic;
    WindowManager winManager;
    /// <summary>
    /// Number of the last rule that matched in Start (1, 2 or 3), sent with the rating answer;
    /// later rules overwrite earlier ones.
    /// </summary>
    int reason = 0;

    void Start()
    {
        analytic = Toolbox.GetManager<AnalyticManager>();
        winManager = Toolbox.GetManager<WindowManager>();

        List<int> listScores = analytic.GetScores();
        // Integer average of the scores, so scores 3 and 4 give 7/2 = 3; with no scores, both
        // middle and last are 0.
        int middle = listScores.Count > 0 ? (listScores.Sum() / listScores.Count) : 0;
        int last = listScores.Count > 0 ? listScores.Last() : 0;

        bool rateMe = false;
        if ( last > minScoreP1 )
        {
            rateMe = true;
            reason = 1;
        }
        // With middle 20 and needMiddleMultiplier 1.5 the bar is 30, so a last score of 31
        // qualifies once the run count exceeds minCountSessionN1.
        if ( last > ( middle * needMiddleMultiplier ) && analytic.generalRunCount > minCountSessionN1 )
        {
            rateMe = true;
            reason = 2;
        }
        if ( analytic.generalRunCount > minCountSessionN2 )
        {
            rateMe = true;
            reason = 3;
        }

        // Cancels the result of all three rules once the prompt has been shown before.
        if ( SaveSystem.Get<bool>("ReteMe") )
        {
            rateMe = false;
        }

        if ( rateMe )
        {
            ShowRateMe();
        }

    }

    void ShowRateMe()
    {
        // OpenStore is the Action for Yes and ShowSupport the handler for No, so ModalWindow runs
        // them before auto-closing.
        ModalWindow.Params @params = new ModalWindow.Params(){
            Text =  LOC._("Do you like jumping and crushing?"),
            ActionYes = OpenStore,
            OnNo = ShowSupport,
            TextYes = LOC._("Yes"),
            TextNo = LOC._("No")
        };
        winManager.CreateWindow("YesNo", ParamsSignal.Build(@params));
        SaveSystem.Set<bool>("ReteMe", true);
    }

    void OpenStore()
    {
        string url = Application.platform == RuntimePlatform.IPhonePlayer ? urlToIosMarket : urlToAndroidMarket;
        analytic.sender.RateMe("yes", reason);
        Application.OpenURL(url);
    }

    void ShowSupport()
    {   
        string txt =  LOC._("Please let us know about problems on");
        ModalWindow.Params @params = new ModalWindow.Params(){
            Text =  txt + " <color=#00FFFB><link=\"mailto:support@studio.example\">support@studio.example</link></color>",
            OnTextUrlClick = (string id, string text) => { Application.OpenURL(id); },
            TextYes = LOC._("OK")
        };
        winManager.CreateWindow("Ok", ParamsSignal.Build(@params));

        analytic.sender.RateMe("no", reason);
    }
}
