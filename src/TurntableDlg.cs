/*
 * Runs a prize-wheel dialog. A FreeBtn click spends one ticket from AppData.gratisCount and calls
 * RotateTurntable, which picks one of eight sectors, spins the wheel for three seconds and then
 * runs ShowReward. ShowReward credits gold (coinCount) or silver (sliderCoin) and opens the result
 * panel. Sectors 2 and 5 pay nothing but offer an ad that sets isTurntableDouble; the next spin's
 * prize is then multiplied by 3 or 5, with lastIndex carrying the sector that came before.
 * ConfirmBtn closes the panel and plays the CollectCoin flight, which refreshes the labels as
 * coins land, while Update resets the daily tickets.
 */
using UnityEngine;
using UnityEngine.UI;
using Enums = Constants.Enums;
using DG.Tweening;
using System.Collections.Generic;

public class TurntableDlg : BaseDlg
{
    [SerializeField]
    private RectTransform turntable;
    [SerializeField]
    private Text second;
    [SerializeField]
    private GameObject showReward;
    [SerializeField]
    private Image img;
    [SerializeField]
    private Text coin;
    [SerializeField]
    private Button freeBtn;
    [SerializeField]
    private Text coinCount;
    [SerializeField]
    private Text sliderCoin;
    [SerializeField]
    private Text diamonds;
    [SerializeField]
    private GameObject coinObj;
    [SerializeField]
    private GameObject sliderCoinObj;
    [SerializeField]
    private Image coinImg;
    [SerializeField]
    private Image sliderCoinImg;
    [SerializeField]
    private Image boxTip;
    [SerializeField]
    private Image boxTip2;
    [SerializeField]
    private GameObject conBtn;
    [SerializeField]
    private GameObject adFreeBtn;
    [SerializeField]
    private GameObject showGratis;
    [SerializeField]
    private GameObject redBoxTip;
    [SerializeField]
    private GameObject usend;
    [SerializeField]
    private GameObject adGratisBtn;
    [SerializeField]
    private GameObject gratisTip;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private Image tableImg;
    [SerializeField]
    private Image fewCoinImg;
    [SerializeField]
    private Image midCoinImg;
    [SerializeField]
    private Image giftBox3Img;
    [SerializeField]
    private Image largeCoinImg;
    [SerializeField]
    private Image fewSilverCoinImg;
    [SerializeField]
    private Image giftBox5Img;
    [SerializeField]
    private Image midSilverCoinImg;
    [SerializeField]
    private Image largeSilverCoinImg;
    [SerializeField]
    private Image imageFree;
    [SerializeField]
    private Image tipReward;
    [SerializeField]
    private Image conImg;
    [SerializeField]
    private Image adFrImg;
    [SerializeField]
    private Image gratisImg;
    [SerializeField]
    private Image boxesTip;
    [SerializeField]
    private Image ticketImg;
    [SerializeField]
    private Image startImg;
    [SerializeField]
    private Image usedImg;
    /// <summary>
    /// Sector picked by the latest spin; ShowReward fills the panel from it and ConfirmBtn reads it
    /// again to choose which flight to play.
    /// </summary>
    private int index;
    /// <summary>
    /// Prize amount of the latest gold or silver spin, already multiplied; ConfirmBtn passes it on
    /// to CollectCoin.
    /// </summary>
    private long temProfit;
    //暂存上次产出的宝箱,（倍数的限制）
    private int lastIndex = -1;
    /// <summary>
    /// True while the pulse on the coin target is running, so landing coins do not start another
    /// one.
    /// </summary>
    private bool isScaleCoin;

    //转盘每个部分的概率
    float[] probabilities = { 0.15f, 0.04f, 0.4f, 0.01f, 0.15f, 0.2f, 0.04f, 0.01f };
    /// <summary>
    /// In English mode, each listed image is made fully transparent and its first child is
    /// activated so the child shows in its place. Every one of these images must have at least one
    /// child, or GetChild(0) throws. In other modes nothing changes.
    /// </summary>
    private void Start()
    {
        if(MonoSingleton<LocalizationManager>.Instance.isEnglish)
        {
            tableImg.color = new Color(1f,1f,1f,0f);
            tableImg.transform.GetChild(0).gameObject.SetActive(true);
            fewCoinImg.color = new Color(1f, 1f, 1f, 0f);
            fewCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            midCoinImg.color = new Color(1f, 1f, 1f, 0f);
            midCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            giftBox3Img.color = new Color(1f, 1f, 1f, 0f);
            giftBox3Img.transform.GetChild(0).gameObject.SetActive(true);
            largeCoinImg.color = new Color(1f, 1f, 1f, 0f);
            largeCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            fewSilverCoinImg.color = new Color(1f, 1f, 1f, 0f);
            fewSilverCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            giftBox5Img.color = new Color(1f, 1f, 1f, 0f);
            giftBox5Img.transform.GetChild(0).gameObject.SetActive(true);
            midSilverCoinImg.color = new Color(1f, 1f, 1f, 0f);
            midSilverCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            largeSilverCoinImg.color = new Color(1f, 1f, 1f, 0f);
            largeSilverCoinImg.transform.GetChild(0).gameObject.SetActive(true);
            imageFree.color = new Color(1f, 1f, 1f, 0f);
            imageFree.transform.GetChild(0).gameObject.SetActive(true);
            tipReward.color = new Color(1f, 1f, 1f, 0f);
            tipReward.transform.GetChild(0).gameObject.SetActive(true);
            conImg.color = new Color(1f, 1f, 1f, 0f);
            conImg.transform.GetChild(0).gameObject.SetActive(true);
            adFrImg.color = new Color(1f, 1f, 1f, 0f);
            adFrImg.transform.GetChild(0).gameObject.SetActive(true);
            gratisImg.color = new Color(1f, 1f, 1f, 0f);
            gratisImg.transform.GetChild(0).gameObject.SetActive(true);
            boxesTip.color = new Color(1f, 1f, 1f, 0f);
            boxesTip.transform.GetChild(0).gameObject.SetActive(true);
            ticketImg.color = new Color(1f, 1f, 1f, 0f);
            ticketImg.transform.GetChild(0).gameObject.SetActive(true);
            startImg.color = new Color(1f, 1f, 1f, 0f);
            startImg.transform.GetChild(0).gameObject.SetActive(true);
            // usedImg gets no child swap; it takes sprites[0] and is resized to that sprite's
            // native size.
            usedImg.sprite = sprites[0];
            usedImg.SetNativeSize();
        }
        
    }
    /// <summary>
    /// Each opening starts with the result panel hidden and the labels read fresh from AppData.
    /// </summary>
    public override void OnShow(object obj)
    {
        base.OnShow(obj);       
        showReward.SetActive(false);

        this.OnRefresh();
    }


    /// <summary>
    /// Writes the ticket count as a plain number and the three balances through SetNumGUI into
    /// their labels. It is called after every change in this class and once per landed coin in
    /// CollectCoin.
    /// </summary>
    public void OnRefresh()
    {
        this.second.text = AppData.Instance.gratisCount.ToString();
        this.coinCount.text = SetNumGUI(AppData.Instance.coinCount);
        this.sliderCoin.text = SetNumGUI(AppData.Instance.sliderCoin);
        this.diamonds.text = SetNumGUI(AppData.Instance.diamonds);
    }

    /// <summary>
    /// Checked every frame while the dialog is active. When the stored day-of-year differs from
    /// today's, tickets are set back to 10 rather than added to, and clearing isAdGratis makes the
    /// ad ticket offer available again.
    /// </summary>
    private void Update()
    {
        if (AppData.Instance.gratisInfo.day != Utils.today.DayOfYear)
        {
            AppData.Instance.gratisCount = 10;
            AppData.Instance.gratisInfo.day = Utils.today.DayOfYear;
            AppData.Instance.isAdGratis = false;
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name, so each button must carry exactly one of these
    /// names; any other name does nothing.
    /// </summary>
    public void OnBtnListener(GameObject btn)
    {
        switch (btn.name)
        {
            case "HideBtn":
                this.OnHide();
                break;

            case "AdGratisBtn":            
                // The reward runs only in the ad callback: it adds 5 tickets, closes the no-ticket
                // panel and makes FreeBtn clickable again.
                SDKTool.Instance.ShowAd(AdType.Video.ToString(), "1", () =>
                {
                    SDKTool.Instance.UMStatistics(16, "视频点击领取奖券次数");
                    showGratis.SetActive(false);
                    freeBtn.GetComponent<Image>().raycastTarget = true;
                    AppData.Instance.gratisCount += 5;
                    OnRefresh();
                });
                break;

            // Closes both panels. This is also a way out of the no-ticket panel, where FreeBtn
            // stays unclickable until a handler turns it back on.
            case "HideShowBtn":
                showReward.SetActive(false);
                showGratis.SetActive(false);
                freeBtn.GetComponent<Image>().raycastTarget = true;
                break;

            case "AdFreeBtn":
                // When videoCount is 0 or less, and only in English mode, a notice dialog is shown
                // instead and no ad plays.
                if (AppData.Instance.videoCount <= 0&&MonoSingleton<LocalizationManager>.Instance.isEnglish)
                {
                    MonoSingleton<UIMgr>.Instance.ShowDlg(Enums.DlgId.DlgNotice,"ad");
                    Debug.Log("视频测试次数用完...");
                    return;
                }
                SDKTool.Instance.ShowAd(AdType.Video.ToString(), "1", () =>
                {                    
                    // Runs after the ad. It arms isTurntableDouble, which ShowReward consumes on
                    // the next spin. ShowReward has already stored the box sector in lastIndex, so
                    // 2 picks the 3x tip and 5 picks the 5x tip.
                    AppData.Instance.videoCount--;
                    showReward.SetActive(false);
                    freeBtn.GetComponent<Image>().raycastTarget = true;
                    AppData.Instance.isTurntableDouble = true;
                    if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                    {
                        boxTip.sprite = sprites[7];
                        boxTip.gameObject.SetActive(true);
                        SDKTool.Instance.UMStatistics(12, "幸运转盘3倍视频点击次数");
                        // English mode replaces the sprite chosen just above with its localized
                        // one and resizes the image to it.
                        if(MonoSingleton<LocalizationManager>.Instance.isEnglish)
                        {
                            boxTip.sprite = sprites[11];
                            boxTip.SetNativeSize();
                        }
                    }
                    else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                    {
                        boxTip.sprite = sprites[8];
                        boxTip.gameObject.SetActive(true);
                        SDKTool.Instance.UMStatistics(14, "幸运转盘5倍视频点击次数");
                        if(MonoSingleton<LocalizationManager>.Instance.isEnglish)
                        {
                            boxTip.sprite = sprites[12];
                            boxTip.SetNativeSize();
                        }
                    }
                });
                break;

            case "AddSilverCoinBtn":
                MonoSingleton<UIMgr>.Instance.ShowDlg(Enums.DlgId.DlgCoin, null);
                break;

            case "AddDiamondsBtn":
                MonoSingleton<UIMgr>.Instance.ShowDlg(Enums.DlgId.DlgDiamonds, null);
                break;

            // Uses index from the last spin: gold sectors 0, 1 and 3 fly ten coins to coinImg,
            // silver sectors 4, 6 and 7 fly ten to sliderCoinImg, and box sectors 2 and 5 play no
            // flight.
            case "ConfirmBtn":
                showReward.SetActive(false);
                freeBtn.GetComponent<Image>().raycastTarget = true;
                // The prize was already added to the balance in ShowReward; the coins only show it.
                if (index == 0 || index ==1 || index ==3)
                {
                    CollectCoin(coinObj, Vector3.zero, coinImg.gameObject, 10, temProfit, 1);
                }
                else if(index == 4 || index ==6 || index ==7)
                {
                    CollectCoin(sliderCoinObj, Vector3.zero, sliderCoinImg.gameObject, 10, temProfit, 2);
                }
                break;

            case "FreeBtn":
                // Blocks further clicks at once so a second spin cannot start; ConfirmBtn,
                // HideShowBtn or one of the ad callbacks turns it back on. In the no-ticket path
                // it stays off until the panel is closed.
                freeBtn.GetComponent<Image>().raycastTarget = false;
                if (AppData.Instance.gratisCount < 1)
                {
                    SDKTool.Instance.UMStatistics(15, "奖券不足页面展示次数");
                    showGratis.SetActive(true);
                    // The first time tickets run out each day, the ad offer is shown and
                    // isAdGratis becomes true. On later times the same day, the offer is hidden
                    // and the used marker is shown instead.
                    usend.SetActive(AppData.Instance.isAdGratis);
                    adGratisBtn.SetActive(!AppData.Instance.isAdGratis);
                    gratisTip.SetActive(!AppData.Instance.isAdGratis);
                    AppData.Instance.isAdGratis = true;
                }
                else
                {
                    // The ticket is spent before the spin starts, so the refresh below already
                    // shows the lower count.
                    AppData.Instance.gratisCount--;
                    this.RotateTurntable();
                }

                OnRefresh();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Picks the sector first, then spins the wheel onto it. The pick walks the running sums of
    /// probabilities and takes the first sector whose sum exceeds the random value. The array has
    /// eight entries that add up to 1.0, one per 45-degree sector. lastIndex starts at -1, so the
    /// first spin skips no sector.
    /// </summary>
    public void RotateTurntable()
    {
        MonoSingleton<SoundManager>.Instance.Play(Enums.SoundId.SoundTurntable, false, null, 6);
        float random = Random.Range(0f, 1f);
        index = 0;
        
        float cumulativeProbability = 0f;
        // Two exclusions apply. The previous spin's sector is skipped, so its share passes to the
        // next sector: with lastIndex 0 and random 0.1, sector 0 is skipped and sector 1 (sum
        // 0.19) is taken. If lastIndex is 2 or 5, no sector passes the test, so index stays 0 and
        // a spin after a box always lands on sector 0. With lastIndex 7, a random value of 0.995
        // matches nothing and also gives 0.
        for (int i = 0, m = probabilities.Length; i < m; i++)
        {
            cumulativeProbability += probabilities[i];
            //gift后如果再次触发同区间，则不能触发gift 
            if (random < cumulativeProbability && lastIndex != 2 && lastIndex != 5 && i != lastIndex)
            {
                index = i;
                break;
            }
        }

        Debug.Log($"index:{index}, range:{random},lastIndex:{lastIndex}");

        // Each sector spans 45 degrees, and the 5 to 40 offset keeps the stop away from the sector
        // edges. The current angle is subtracted because the tween below adds to it, so the wheel
        // ends at index*45 plus the offset.
        float iAngle = Random.Range(5f, 40f) + (index * 45) - turntable.localRotation.eulerAngles.z;
        while (iAngle < 0)
        {
            iAngle += 360;
        }
        // Reduces the angle to 0..360 and adds six full turns. Example: index 2, offset 20 and
        // current angle 300 give -190, then 170, then 2330; the wheel ends at 2630 degrees, which
        // is 110 = 2*45 + 20.
        iAngle = iAngle - (((int)(iAngle / 360)) * 360) + 360 * 6;

        // ShowReward runs only when the three-second tween completes; FreeBtn stays blocked for
        // that time, so index is not changed mid-spin.
        turntable.DOLocalRotate(new Vector3(0, 0, iAngle), 3, RotateMode.LocalAxisAdd).OnComplete(ShowReward);



    }

    /// <summary>
    /// Sums a per-level income over every slot of airIds that holds a level above zero. Each term
    /// is 2^(L-1)*25*planeProfitRate divided by (50.4/(L+8.6)+1), truncated to int before it is
    /// added. Example: level 1 at rate 1 gives 25/(5.25+1) = 4.
    /// </summary>
    public float AverageProfit()
    {
        List<int> airInfo = new List<int>();
        
        float profit = 0;
        airInfo.Clear();
        for (int i = 0; i < AppData.Instance.airIds.Count; i++)
        {
            if(AppData.Instance.airIds[i]>0)
            {
                airInfo.Add(AppData.Instance.airIds[i]);
            }
        }

        if(airInfo.Count>0)
        {
            for (int i = 0; i < airInfo.Count; i++)
            {
                profit += (int)(Mathf.Pow(2, airInfo[i] - 1) * 25 * AppData.Instance.planeProfitRate / ((50.4f / (airInfo[i] + 8.6f)) + 1));
            }
            // averageProfit in AppData is stored only when some level exists; with none, it keeps
            // its old value and 0 is returned.
            AppData.Instance.averageProfit = (int)profit;
        } 
        

        return profit;
    }

    /// <summary>
    /// Runs at the end of the spin tween. It clears the tips and ad button left from the previous
    /// result, then fills the panel for the current index. It credits the prize to AppData at once,
    /// before ConfirmBtn plays any animation.
    /// </summary>
    private void ShowReward()
    {
        boxTip2.gameObject.SetActive(false);
        adFreeBtn.SetActive(false);
        showReward.SetActive(true);
        redBoxTip.SetActive(index == 2 || index == 5);
        boxTip.gameObject.SetActive(false);
        switch (index)
        {
            case 0:
                // Gold prizes are AverageProfit truncated to long, times 60, 360 or 1800 for
                // sectors 0, 1 and 3. Example: AverageProfit 4 gives 240, or 720 after a 3x box
                // whose ad was watched.
                temProfit = (long)AverageProfit() * 60;
                // The multiplier applies only when the previous spin was a box and its ad armed
                // the flag. The flag is then cleared so it pays out once; a box left without the
                // ad gives a plain prize.
                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.coinCount += temProfit;
                img.sprite = sprites[0];
                coin.text = SetNumGUI(temProfit);
                break;

            case 1:
                temProfit = (long)AverageProfit() * 360;
                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.coinCount += temProfit;
                img.sprite = sprites[1];
                coin.text = SetNumGUI(temProfit);
                break;

            // Box sectors credit nothing and show an empty amount; they only offer the ad, whose
            // multiplier waits for the next spin.
            case 2:
                SDKTool.Instance.UMStatistics(11, "幸运转盘3倍宝箱展示次数");
                img.sprite = sprites[6];
                coin.text = string.Empty;
                boxTip2.sprite = sprites[9];
                boxTip2.gameObject.SetActive(true);
                if(MonoSingleton<LocalizationManager>.Instance.isEnglish)
                {
                    boxTip2.sprite = sprites[13];
                    boxTip2.SetNativeSize();
                }
                adFreeBtn.SetActive(true);
                break;

            case 3:
                temProfit = (long)AverageProfit() * 1800;
                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.coinCount += temProfit;
                img.sprite = sprites[2];
                coin.text = SetNumGUI(temProfit);
                break;

            case 4:
                // Silver sectors 4, 6 and 7 use 30, 180 and 900 times the daily income attribute.
                // The value is multiplied first, then truncated once.
                temProfit = (long)(AppData.Instance.GetCoinDailyAttribute()[Constants.CoinDailyAttribute.AttributeDailyIncome].value * 30);
                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.sliderCoin += temProfit;
                img.sprite = sprites[3];
                this.coin.text = SetNumGUI(temProfit);
                break;

            case 5:
                SDKTool.Instance.UMStatistics(13, "幸运转盘5倍宝箱展示次数");
                img.sprite = sprites[6];
                coin.text = string.Empty;
                boxTip2.sprite = sprites[10];
                boxTip2.gameObject.SetActive(true);
                if(MonoSingleton<LocalizationManager>.Instance.isEnglish)
                {
                    boxTip2.sprite = sprites[14];
                    boxTip2.SetNativeSize();
                }
                adFreeBtn.SetActive(true);
                break;

            case 6:
                temProfit = (long)(AppData.Instance.GetCoinDailyAttribute()[Constants.CoinDailyAttribute.AttributeDailyIncome].value * 180);
                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.sliderCoin += temProfit;
                img.sprite = sprites[4];
                this.coin.text = SetNumGUI(temProfit);
                break;

            case 7:
                temProfit = (long)(AppData.Instance.GetCoinDailyAttribute()[Constants.CoinDailyAttribute.AttributeDailyIncome].value * 900);

                if (lastIndex == 2 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 3;
                    AppData.Instance.isTurntableDouble = false;
                }
                else if (lastIndex == 5 && AppData.Instance.isTurntableDouble)
                {
                    temProfit *= 5;
                    AppData.Instance.isTurntableDouble = false;
                }
                AppData.Instance.sliderCoin += temProfit;
                img.sprite = sprites[5];
                this.coin.text = SetNumGUI(temProfit);
                break;

            default:
                break;
        }

        // Must stay after the switch: the multiplier tests above read the sector of the spin
        // before this one, and the next RotateTurntable reads this one.
        lastIndex = index;
    }

    /// <summary>
    /// Shortens a number with one suffix per factor of 1000: K, M, B, T, P, E, Z, Y, S. The scaled
    /// value's text is copied up to one digit after the '.', so it is cut, not rounded. 1234567
    /// gives 1.234567 and then 1.2M, 1500 gives 1.5K, and 2000 gives 2K because 2 has no '.'. If
    /// the culture's decimal separator is not '.', the whole text is kept.
    /// </summary>
    public string SetNumGUI(double num)
    {
        string dest = string.Empty;

        if (num >= 1000 && num < 1000000)
        {
            double numk = num / 1000;
            bool b = false;
            // b marks that the '.' has been passed; the next character is appended and the loop
            // ends.
            foreach (char c in numk.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'K';

        }
        else if (num >= 1000000 && num < 1000000000)
        {
            double numm = num / 1000000;

            bool b = false;
            foreach (char c in numm.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }

            dest += 'M';
        }
        else if (num >= 1000000000 && num < 1000000000000)
        {
            double numb = num / 1000000000;
            bool b = false;
            foreach (char c in numb.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'B';
        }
        else if (num >= 1e12f && num < 1e15f)
        {
            double numt = num / 1e12f;
            bool b = false;
            foreach (char c in numt.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'T';
        }
        else if (num >= 1e15f && num < 1e18f)
        {
            double nump = num / 1e15f;
            bool b = false;
            foreach (char c in nump.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'P';
        }
        else if (num >= 1e18f && num < 1e21f)
        {
            double nume = num / 1e18f;
            bool b = false;
            foreach (char c in nume.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'E';
        }
        else if (num >= 1e21f && num < 1e24f)
        {
            double numz = num / 1e21f;
            bool b = false;
            foreach (char c in numz.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'Z';
        }
        else if (num >= 1e24f && num < 1e27f)
        {
            double numy = num / 1e24f;
            bool b = false;
            foreach (char c in numy.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'Y';
        }
        else if (num >= 1e27f && num < 1e30f)
        {
            double nums = num / 1e27f;
            bool b = false;
            foreach (char c in nums.ToString())
            {
                if (b)
                {
                    dest += c;
                    break;
                }
                if (c == '.')
                {
                    b = true;
                }
                dest += c;
            }
            dest += 'S';
        }
        else
        {
            // Values under 1000, negatives included, print only their integer part: 999.9 gives
            // 999.
            dest = ((long)num).ToString();
        }
        return dest;
    }


    /// <summary>
    /// 收金币飞舞特效
    /// </summary>
    public void CollectCoin(GameObject obj, Vector3 startPos, GameObject endObj, int count, long coin, int typeCoin)
    {
        // The coins start spread out in a ring, one per 2π/count radians, beginning at angle 0.
        float angleStep = 6.28318548f / count;
        // obj serves only as a template; each coin is a clone under the same parent and is
        // activated on its own.
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate<GameObject>(obj, obj.transform.parent);
            go.transform.localPosition = startPos + new Vector3(0f, 0f, -100f);
            go.SetActive(true);
            float radius = Random.Range(0.2f, 1f);
            Sequence scaleSequence = DOTween.Sequence();
            // The scale goes to 390 and then settles at 300 over one second, while a half-turn
            // about Y loops without end.
            scaleSequence.Append(go.transform.DOScale(390f, 0.5f));
            scaleSequence.Append(go.transform.DOScale(300f, 0.5f));
            go.transform.DORotate(new Vector3(0f, 180f, 0f), Random.Range(0.25f, 0.35f), RotateMode.Fast).SetLoops(-1);
            Sequence flightSequence = DOTween.Sequence();
            // The first leg moves the coin radius world units (0.2 to 1) along (sin, cos) of its
            // angle. Coin 0 goes straight up, and with count 10 each next coin is 36 degrees
            // further clockwise.
            flightSequence.Append(go.transform.DOMove(go.transform.position + new Vector3(radius * Mathf.Sin(angleStep * i), radius * Mathf.Cos(angleStep * i), 0f), 0.33f, false));
            // The second leg flies to endObj's world position in 0.55 to 1.05 seconds, so the
            // coins land at staggered times.
            flightSequence.Append(go.transform.DOMove(endObj.transform.position, Random.Range(0.55f, 1.05f), false).SetEase(Ease.InSine));
            flightSequence.AppendCallback(delegate ()
            {
                // Only one 0.2-second pulse of endObj runs at a time; coins landing during a pulse
                // skip it, so scale tweens do not stack.
                if (!isScaleCoin)
                {
                    isScaleCoin = true;
                    Sequence pulseSequence = DOTween.Sequence();
                    pulseSequence.Append(endObj.transform.DOScale(1.1f, 0.1f));
                    pulseSequence.Append(endObj.transform.DOScale(1f, 0.1f));
                    pulseSequence.AppendCallback(delegate ()
                    {
                        isScaleCoin = false;
                    });
                }
                // Each landing destroys its clone, plays the coin sound and refreshes the labels.
                // The balances already include the prize, so the labels do not count up coin by
                // coin.
                Destroy(go);
                MonoSingleton<SoundManager>.Instance.Play(Enums.SoundId.SoundCoin, false, null, -1);                
                OnRefresh();
            });
        }
    }
}
