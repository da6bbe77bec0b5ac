// Plain stand-in for the ad plugin (outside code, not the game's own): a rewarded video is
// watched to the end at once; interstitials show nothing.
using System;

public class AdsControl
{
    public static readonly AdsControl Instance = new AdsControl();

    /// <summary>The reward of a video, with the video's tag.</summary>
    public event Action<string> onRewardComplete;
    /// <summary>The reward of a "relive" video.</summary>
    public event CompleteEvent onReliveComplete;
    public event Action<string> onVideoClosed;

    /// <summary>
    /// Reports the video's close, then its reward, for the tag from.
    /// </summary>
    public void showRewardVideo(string from)
    {
        if (onVideoClosed != null) onVideoClosed(from);
        if (onRewardComplete != null) onRewardComplete(from);
        if (from == "relive" && onReliveComplete != null) onReliveComplete();
    }

    public void showAds()
    {
    }
}
