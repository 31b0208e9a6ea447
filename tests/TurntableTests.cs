// Tests of the wheel's jobs (shared/JOBS.md), one each, through the example's scene, taps and
// frames, then of the rules that they rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and AppData are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens a fresh scene from its own AppData through Open, then drives it by taps and
/// waits and reads labels, sprites and balances back from the scene.
/// </summary>
public class TurntableTests
{
    // What each sector pays the player of Player(): planes earning 4 and a daily income of 12.5.
    private static readonly long[] Pay = { 240, 1440, 0, 7200, 375, 0, 2250, 11250 };

    /// <summary>
    /// A prize counts whichever of the two coin stores it lands in, so tests compare this sum
    /// before and after a spin.
    /// </summary>
    private static long Balance
    {
        get { return AppData.Instance.coinCount + AppData.Instance.sliderCoin; }
    }

    /// <summary>
    /// The default of 5000 tickets covers the long spin loops, which can run up to 3000 spins.
    /// Setting gratisInfo.day to today keeps Open from resetting the tickets to 10, as
    /// NewDayGivesTenTicketsAndTheAdOfferBack shows. One plane at rate 1 makes AverageProfit return
    /// 4.
    /// </summary>
    private static AppData Player(int tickets = 5000)
    {
        AppData state = new AppData { gratisCount = tickets, airIds = { 1 }, planeProfitRate = 1f };
        state.gratisInfo.day = Utils.today.DayOfYear;
        state.GetCoinDailyAttribute()[Constants.CoinDailyAttribute.AttributeDailyIncome].value = 12.5f;
        return state;
    }

    private static void Open(AppData state, bool english = false)
    {
        // The invariant culture fixes the decimal point in labels such as "12.3K". The UI culture
        // alone decides whether the English overlays are used.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentUICulture = english ? new CultureInfo("en-US") : CultureInfo.InvariantCulture;
        Scene.Open(state);
    }

    private static TurntableDlg Dlg()
    {
        return Scene.Find("DlgTurntable").GetComponent<TurntableDlg>();
    }

    private static bool Shown(string name)
    {
        return Scene.Find(name).activeInHierarchy;
    }

    private static string Label(string name)
    {
        return Scene.Find(name).GetComponent<Text>().text;
    }

    private static string SpriteOf(string name)
    {
        return Scene.Find(name).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Closes an open panel, spins and returns the sector that the wheel stopped inside.
    /// </summary>
    private static int Spin()
    {
        // A reward panel left open makes FreeBtn refuse the tap, so it is closed first; the tap
        // does nothing when no panel is open.
        Scene.Tap("HideShowBtn");
        Assert.True(Scene.Tap("FreeBtn"));
        // The prize appears after about three seconds, between the 2.8 and 3.5 seconds tested
        // below, so 3.5 s leaves the wheel stopped and paid.
        Scene.Wait(3.5f);
        float angle = Scene.Find("turntable").transform.localRotation.eulerAngles.z;
        // The wheel must stop at least about 5 degrees inside a sector, so the truncating division
        // cannot fall on a border. For example, 100 degrees leaves 10 and gives sector 2.
        Assert.InRange(angle % 45f, 4.99f, 40.01f);
        return (int)(angle / 45f);
    }

    private static int SpinUntil(Func<int, bool> wanted)
    {
        // The cap turns a sector that never comes into a failure instead of an endless loop.
        for (int i = 0; i < 1000; i++)
        {
            int sector = Spin();
            if (wanted(sector))
            {
                return sector;
            }
        }
        throw new Exception("the wanted sector never came");
    }

    [Fact]
    public void OpeningShowsTicketsAndBalances()
    {
        AppData state = Player(3);
        state.coinCount = 12345;
        state.sliderCoin = 1500000;
        state.diamonds = 7;
        Open(state);
        Assert.True(Shown("DlgTurntable"));
        Assert.False(Shown("showReward"));
        // 12345 is cut to one decimal of thousands, "12.3K", and 1500000 to "1.5M"; the ticket and
        // diamond counts stay whole.
        Assert.Equal(new[] { "3", "12.3K", "1.5M", "7" }, new[] { "second", "coinCount", "sliderCoin", "diamonds" }.Select(Label));
    }

    [Fact]
    public void EnglishShowsTheOverlaysAndOtherLanguagesDoNot()
    {
        Open(Player());
        // Under the invariant culture the table image stays opaque; in English it turns
        // transparent and its first child, the overlay, is shown instead.
        Assert.Equal(1f, Scene.Find("tableImg").GetComponent<Image>().color.a);
        Open(Player(), true);
        foreach (string name in new[] { "tableImg", "startImg" })
        {
            Assert.Equal(0f, Scene.Find(name).GetComponent<Image>().color.a);
            Assert.True(Scene.Find(name).transform.GetChild(0).gameObject.activeSelf);
        }
        Assert.Equal("0", SpriteOf("usedImg"));
    }

    [Fact]
    public void NewDayGivesTenTicketsAndTheAdOfferBack()
    {
        AppData state = Player(0);
        state.gratisInfo.day = 0;
        state.isAdGratis = true;
        Open(state);
        Assert.Equal(10, AppData.Instance.gratisCount);
        Assert.False(AppData.Instance.isAdGratis);
        Assert.Equal(Utils.today.DayOfYear, AppData.Instance.gratisInfo.day);
    }

    [Fact]
    public void SpinUsesATicketAndPaysTheSectorItStopsInAfterThreeSeconds()
    {
        Open(Player(3));
        long before = Balance;
        Assert.True(Scene.Tap("FreeBtn"));
        Assert.Equal(2, AppData.Instance.gratisCount);
        // A second tap is refused while the wheel turns, and no second ticket is spent.
        Assert.False(Scene.Tap("FreeBtn"));
        Scene.Wait(2.8f);
        Assert.False(Shown("showReward"));
        Scene.Wait(0.7f);
        Assert.True(Shown("showReward"));
        int sector = (int)(Scene.Find("turntable").transform.localRotation.eulerAngles.z / 45f);
        Assert.Equal(before + Pay[sector], Balance);
        // With planes earning ten million times more, 60 times the income no longer fits in an int.
        AppData rich = Player();
        rich.planeProfitRate = 1e7f;
        Open(rich);
        long coins = AppData.Instance.coinCount;
        sector = SpinUntil(s => s == 0 || s == 1 || s == 3);
        // Sector 0 pays 240 × 10^7 = 2.4e9, which is above int.MaxValue (2147483647), so the
        // credit must be computed in long. Only sectors that pay into coinCount are picked.
        Assert.Equal(coins + Pay[sector] * 10000000L, AppData.Instance.coinCount);
    }

    [Fact]
    public void GiftUnlocksItsMultiplierThroughTheAd()
    {
        Open(Player());
        int gift = SpinUntil(s => s == 2 || s == 5);
        Assert.Equal(gift == 2 ? "9" : "10", SpriteOf("boxTip2"));
        Assert.True(Scene.Tap("AdFreeBtn"));
        Assert.True(Shown("boxTip"));
        Assert.Equal(gift == 2 ? "7" : "8", SpriteOf("boxTip"));
        long before = Balance;
        // The spin after a gift always stops on sector 0, so the multiplied prize is 240 × 3 or
        // 240 × 5.
        Assert.Equal(0, Spin());
        Assert.Equal(before + 240 * (gift == 2 ? 3 : 5), Balance);
    }

    [Fact]
    public void OutOfTicketsOffersTheAdFirstAndTheUsedMarkerLater()
    {
        Open(Player(0));
        // With no tickets the first tap still succeeds but opens the ad offer instead of spinning.
        // The next tap is refused while that offer is shown, and after closing it the used marker
        // appears in its place.
        Assert.True(Scene.Tap("FreeBtn"));
        Assert.True(Shown("AdGratisBtn"));
        Assert.False(Shown("usend"));
        Assert.False(Scene.Tap("FreeBtn"));
        Scene.Tap("HideShowBtn");
        Assert.True(Scene.Tap("FreeBtn"));
        Assert.True(Shown("usend"));
        Assert.False(Shown("AdGratisBtn"));
        Assert.Equal(0, AppData.Instance.gratisCount);
    }

    [Fact]
    public void AdGivesFiveTicketsAndFreesTheWheel()
    {
        Open(Player(0));
        Scene.Tap("FreeBtn");
        Assert.True(Scene.Tap("AdGratisBtn"));
        Assert.Equal(5, AppData.Instance.gratisCount);
        Assert.False(Shown("showGratis"));
        Assert.Equal("5", Label("second"));
        Assert.True(Scene.Tap("FreeBtn"));
    }

    [Fact]
    public void HideShowBtnClosesThePanelAndFreesTheWheel()
    {
        Open(Player());
        Spin();
        Assert.True(Scene.Tap("HideShowBtn"));
        Assert.False(Shown("showReward"));
        Assert.True(Scene.Tap("FreeBtn"));
    }

    [Fact]
    public void ConfirmFliesTenCoinsAndTheBalanceHoldsThePrizeOnce()
    {
        Open(Player());
        SpinUntil(s => Pay[s] > 0);
        long credited = Balance;
        Transform dialog = Scene.Find("DlgTurntable").transform;
        // Unity names instantiated copies with a "(Clone)" suffix, so this counts the flying coins
        // under the dialog.
        Func<int> coins = () => Enumerable.Range(0, dialog.childCount).Count(i => dialog.GetChild(i).gameObject.name.EndsWith("(Clone)"));
        Assert.True(Scene.Tap("ConfirmBtn"));
        Assert.Equal(10, coins());
        Scene.Wait(2f);
        Assert.Equal(0, coins());
        // The prize was already credited when the wheel stopped, so the coin flight must not add
        // it a second time.
        Assert.Equal(credited, Balance);
        Assert.Equal(Dlg().SetNumGUI(AppData.Instance.coinCount), Label("coinCount"));
        Assert.Equal(Dlg().SetNumGUI(AppData.Instance.sliderCoin), Label("sliderCoin"));
    }

    [Fact]
    public void ShopButtonsOpenTheirDialogs()
    {
        Open(Player());
        Scene.Tap("AddSilverCoinBtn");
        Assert.True(Shown("DlgCoin"));
        Scene.Tap("AddDiamondsBtn");
        Assert.True(Shown("DlgDiamonds"));
    }

    [Fact]
    public void HideBtnClosesTheWheel()
    {
        Open(Player());
        Assert.True(Scene.Tap("HideBtn"));
        Assert.False(Shown("DlgTurntable"));
    }

    [Fact]
    public void BadgeShowsWhileTicketsRemain()
    {
        Open(Player(0));
        // The dot follows gratisCount only after frames have passed, so each check first waits 0.6
        // s.
        Scene.Wait(0.6f);
        Assert.False(Scene.Find("dot").activeSelf);
        AppData.Instance.gratisCount = 1;
        Scene.Wait(0.6f);
        Assert.True(Scene.Find("dot").activeSelf);
    }

    [Fact]
    public void PublicCallsShortenNumbersAndSumTheIncome()
    {
        Open(Player());
        Assert.Equal("12.3K", Dlg().SetNumGUI(12345));
        Assert.Equal("1.5M", Dlg().SetNumGUI(1500000));
        Assert.Equal(4f, Dlg().AverageProfit());
    }

    [Theory]
    [InlineData(999.9, "999")]
    [InlineData(2.5e9, "2.5B")]
    [InlineData(3e12, "3.0T")]
    [InlineData(-1500, "-1500")]
    [InlineData(2e30, "9223372036854775807")]
    public void SetNumGUIShortensByRange(double num, string shown)
    {
        Open(Player());
        Assert.Equal(shown, Dlg().SetNumGUI(num));
    }

    [Fact]
    public void AverageProfitSkipsEmptyIdsAndKeepsTheStoredAverageWhenNoneIsPositive()
    {
        AppData state = Player();
        state.airIds = new List<int> { 1, 2, 0, -1 };
        Open(state);
        // Ids 0 and -1 are skipped, so the two real planes give 12. With no positive id the result
        // is 0, but the stored averageProfit keeps its earlier 12.
        Assert.Equal(12f, Dlg().AverageProfit());
        AppData.Instance.airIds = new List<int> { 0 };
        Assert.Equal(0f, Dlg().AverageProfit());
        Assert.Equal(12, AppData.Instance.averageProfit);
    }

    [Fact]
    public void DrawReachesEverySectorNeverTwiceInARowAndLandsOnZeroAfterAGift()
    {
        Open(Player());
        bool[] seen = new bool[8];
        int last = -1;
        // The loop stops as soon as all eight sectors have been seen. Starting last at -1 lets the
        // first spin pass the no-repeat check.
        for (int i = 0; i < 3000 && seen.Contains(false); i++)
        {
            long before = Balance;
            int sector = Spin();
            Assert.NotEqual(last, sector);
            // After a gift sector the next stop must be 0, and with no ad watched the pay check on
            // the next line expects the plain price.
            Assert.True(last != 2 && last != 5 || sector == 0);
            Assert.Equal(before + Pay[sector], Balance);
            seen[sector] = true;
            last = sector;
        }
        Assert.DoesNotContain(false, seen);
    }

    [Fact]
    public void MultiplierIsThreeOrFiveOnlyAfterTheAdAndOnlyOnce()
    {
        Open(Player());
        foreach (int gift in new[] { 2, 5 })
        {
            SpinUntil(s => s == gift);
            Scene.Tap("AdFreeBtn");
            long before = Balance;
            Spin();
            // The multiplier applies to exactly one spin; the check on the following spin expects
            // the plain price again.
            Assert.Equal(before + 240 * (gift == 2 ? 3 : 5), Balance);
            before = Balance;
            int sector = Spin();
            Assert.Equal(before + Pay[sector], Balance);
        }
        SpinUntil(s => s == 2 || s == 5);
        long unwatched = Balance;
        Spin();
        // A gift taken without the ad leaves the next spin, which stops on 0, at the plain 240.
        Assert.Equal(unwatched + 240, Balance);
    }

    [Fact]
    public void EnglishWithNoVideosLeftShowsTheNoticeInsteadOfTheAd()
    {
        Open(Player(), true);
        SpinUntil(s => s == 2 || s == 5);
        Scene.Tap("AdFreeBtn");
        // In English, with no videos left, the notice opens over the still-shown reward panel and
        // the multiplier flag stays unset. The invariant culture shows no notice and sets the
        // flag.
        Assert.True(Shown("DlgNotice"));
        Assert.True(Shown("showReward"));
        Assert.False(AppData.Instance.isTurntableDouble);
        Open(Player());
        SpinUntil(s => s == 2 || s == 5);
        Scene.Tap("AdFreeBtn");
        Assert.False(Shown("DlgNotice"));
        Assert.True(AppData.Instance.isTurntableDouble);
    }
}
