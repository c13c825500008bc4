/*
 * Defines a fixed set of analytics event identifiers as a string enum. Each public static field is
 * one instance of this class, wrapping the event name string passed to the base StringEnum
 * constructor, so callers can name an event by field instead of by literal text. The fields are
 * grouped by game flow, skin choice, gameplay, ad viewing per ad type, store and errors.
 */
using Firebase.Analytics;

public class AnalyticEventType : ru.melvanor.utils.StringEnum
{
    /// <summary>
    /// Takes the raw event name and passes it unchanged to the base StringEnum.
    /// </summary>
    public AnalyticEventType(string val) : base(val) { }
    /// <summary>
    /// The string has no underscore, unlike the field name FIRST_OPEN.
    /// </summary>
    public static AnalyticEventType FIRST_OPEN = new AnalyticEventType("firstopen");
    public static AnalyticEventType OPEN = new AnalyticEventType("open");

    //===========Флоу игры=================
    public static AnalyticEventType GAME_LOADED = new AnalyticEventType("game_loaded");
    public static AnalyticEventType BANNER_SHOW = new AnalyticEventType("banner_show");
    public static AnalyticEventType BANNER_CLICK = new AnalyticEventType("banner_click");
    public static AnalyticEventType START_CLICK = new AnalyticEventType("start_click");

    //==========Выбор скинов=============
    public static AnalyticEventType SKINS_SCROLL = new AnalyticEventType("skins_scroll");
    public static AnalyticEventType SKIN_BUY = new AnalyticEventType("skin_buy");
    public static AnalyticEventType SKIN_SELECT = new AnalyticEventType("skin_select");

    //=============Игра======================
    public static AnalyticEventType GAME_CONTROL = new AnalyticEventType("game_control");
    public static AnalyticEventType GAME_FIRSTPOINT = new AnalyticEventType("game_firstpoint");
    /// <summary>
    /// The word order differs between field name and string: FIRST_GAME_OVER maps to
    /// game_firstover, following the pattern of game_firstpoint.
    /// </summary>
    public static AnalyticEventType FIRST_GAME_OVER = new AnalyticEventType("game_firstover");
    public static AnalyticEventType GAME_OVER = new AnalyticEventType("game_over");
    public static AnalyticEventType GAME_OVER_ACTION = new AnalyticEventType("game_over_action");
    public static AnalyticEventType CLICK_REVIVAL = new AnalyticEventType("click_revival");

    //Просмотр рекламы
    public static AnalyticEventType REWARDED_VIDEO_START = new AnalyticEventType("rewarded_video_start");
    public static AnalyticEventType REWARDED_VIDEO_CLICK = new AnalyticEventType("rewarded_video_click");
    public static AnalyticEventType REWARDED_VIDEO_FINISH = new AnalyticEventType("rewarded_video_finish");

    //=========== Interstitial Просмотр видео==================
    public static AnalyticEventType INTERSTITIAL_VIDEO_START = new AnalyticEventType("Interstitial_video_start");
    public static AnalyticEventType INTERSTITIAL_VIDEO_CLICK = new AnalyticEventType("Interstitial_video_click");
    public static AnalyticEventType INTERSTITIAL_VIDEO_FINISH = new AnalyticEventType("Interstitial_video_finish");

    //========== Playable Просмотр видео=============
    public static AnalyticEventType PLAYABLE_VIDEO_START = new AnalyticEventType("playable_video_start");
    public static AnalyticEventType PLAYABLE_VIDEO_CLICK = new AnalyticEventType("playable_video_click");
    public static AnalyticEventType PLAYABLE_VIDEO_FINISH = new AnalyticEventType("playable_video_finish");

    //=============Магазин=================
    public static AnalyticEventType BUY_ITEM = new AnalyticEventType("buy_item");

    /// <summary>
    /// Not tied to one ad type, unlike the grouped ad events above.
    /// </summary>
    public static AnalyticEventType ERROR_AD = new AnalyticEventType("error_ad");

    /// <summary>
    /// The field name and the string differ: RATEME carries rateRequest, in camel case rather than
    /// snake case.
    /// </summary>
    public static AnalyticEventType RATEME = new AnalyticEventType("rateRequest");  
}
