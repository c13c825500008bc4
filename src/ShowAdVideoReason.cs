/// <summary>
/// Three cases: AFTER_RUN, BEFORE_RUN and IDLE.
/// </summary>
public enum ShowAdVideoReason
{
    AFTER_RUN,
    BEFORE_RUN,
    IDLE
}
