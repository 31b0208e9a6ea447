// The player's state: one shared instance, in plain fields so that it loads from JSON. A new
// player's state is the fields' defaults.
using System.Collections.Generic;

public class AppData
{
    public static AppData Instance = new AppData();

    public int gratisCount;
    public GratisInfo gratisInfo = new GratisInfo();
    public bool isAdGratis;
    public int videoCount;
    public bool isTurntableDouble;
    public long coinCount;
    public long sliderCoin;
    public long diamonds;
    public List<int> airIds = new List<int>();
    public float planeProfitRate;
    public int averageProfit;
    // A new player holds the daily income at its default, 0.
    public Dictionary<Constants.CoinDailyAttribute, CoinAttribute> coinDailyAttributes = new Dictionary<Constants.CoinDailyAttribute, CoinAttribute>
    {
        { Constants.CoinDailyAttribute.AttributeDailyIncome, new CoinAttribute() }
    };

    /// <summary>
    /// The silver-coin daily attributes, keyed by Constants.CoinDailyAttribute.
    /// </summary>
    public Dictionary<Constants.CoinDailyAttribute, CoinAttribute> GetCoinDailyAttribute()
    {
        return this.coinDailyAttributes;
    }
}

/// <summary>
/// The day of the year on which the daily tickets were last given.
/// </summary>
public class GratisInfo
{
    public int day;
}

/// <summary>
/// One silver-coin daily attribute; for the daily income, value is the income per second.
/// </summary>
public class CoinAttribute
{
    public float value;
}
