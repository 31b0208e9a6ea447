// Stand-in for the game's ad and analytics SDK, which no registry here serves: no ad is played and
// no event is sent; each call says on the console what was asked.
using System;

public enum AdType
{
    Video
}

public class SDKTool
{
    public static readonly SDKTool Instance = new SDKTool();

    /// <summary>
    /// Plays no ad: it says which ad was asked for and calls onRewarded, as a watched ad would.
    /// </summary>
    public void ShowAd(string adType, string placement, Action onRewarded)
    {
        Console.WriteLine($"[ad] {adType} ad at placement {placement}, watched");
        onRewarded();
    }

    public void UMStatistics(int id, string eventName)
    {
        Console.WriteLine($"[analytics] {id} {eventName}");
    }
}
