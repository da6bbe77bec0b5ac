/// <summary>
/// Shared callback signatures for update and completion events, plus enums that tag the source of
/// interstitial and video requests.
/// </summary>
public delegate void UpdateEvent(float t);
public delegate void CompleteEvent();
public enum InterstitialFrom
{
    levelFinish = 0,
    wakeup = 1,
    reset = 2
};

public enum VideoFrom
{
    Mission = 0,
    Hint = 1,
    WinPromote = 2,
    IntervalDouble = 3,
    Shop = 4,
    ModeFreeTrail = 5,
    FREE_COIN = 6
}
