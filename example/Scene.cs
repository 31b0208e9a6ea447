// The wheel dialog's scene as its prefab would hold it, built in code, with the taps and frames that
// Unity's event system and player loop would deliver. The example and the tests both use it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Enums = Constants.Enums;

public static class Scene
{
    public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
    // The length of one frame, in seconds.
    private const float Frame = 1f / 30f;
    // The fields whose objects the panels hold; the other fields' objects are the dialog's own.
    // boxTip, the multiplier tip, stays on the dialog: it is shown as the reward panel closes.
    private static readonly string[] RewardPanel = { "img", "coin", "boxTip2", "redBoxTip", "conBtn", "adFreeBtn" };
    private static readonly string[] GratisPanel = { "adGratisBtn", "usend", "gratisTip" };
    private static readonly string[] Hidden = { "coinObj", "sliderCoinObj", "boxTip", "showGratis", "usend" };
    private static GameObject ui;
    private static TurntableDlg dlg;

    /// <summary>
    /// Builds a new scene for a player in state and opens the wheel as the main screen would.
    /// </summary>
    public static void Open(AppData state)
    {
        Engine.Clear();
        AppData.Instance = state;
        ui = new GameObject("UI", typeof(UIMgr));
        GameObject wheelBtn = Add("TurntableBtn", ui.transform, typeof(TurntableDot));
        Set(wheelBtn.GetComponent<TurntableDot>(), "dot", Add("dot", wheelBtn.transform));
        foreach (string name in new[] { "DlgCoin", "DlgDiamonds", "DlgNotice" })
        {
            Add(name, ui.transform, typeof(BaseDlg)).SetActive(false);
        }
        GameObject root = Add("DlgTurntable", ui.transform, typeof(TurntableDlg));
        root.SetActive(false);
        dlg = root.GetComponent<TurntableDlg>();
        // Each [SerializeField] field gets an object of its own, as Unity's loader sets them. The
        // label images that Start lists follow the sprites.
        bool label = false;
        foreach (FieldInfo field in typeof(TurntableDlg).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
        {
            if (field.FieldType == typeof(Sprite[]))
            {
                field.SetValue(dlg, Enumerable.Range(0, 15).Select(i => Resources.Load<Sprite>(i.ToString())).ToArray());
                label = true;
                continue;
            }
            string name = field.Name == "conBtn" ? "ConfirmBtn" : field.Name.EndsWith("Btn") ? char.ToUpper(field.Name[0]) + field.Name.Substring(1) : field.Name;
            Transform parent = RewardPanel.Contains(field.Name) ? root.transform.Find("showReward") : GratisPanel.Contains(field.Name) ? root.transform.Find("showGratis") : root.transform;
            GameObject go = Add(name, parent, field.FieldType == typeof(RectTransform) ? new[] { typeof(RectTransform) } : new Type[0]);
            field.SetValue(dlg, field.FieldType == typeof(GameObject) ? go : field.FieldType == typeof(RectTransform) ? go.transform : go.AddComponent(field.FieldType));
            go.SetActive(!Hidden.Contains(field.Name));
            if (label && field.Name != "usedImg")
            {
                Add("English", go.transform).SetActive(false);
            }
            if (name.EndsWith("Btn"))
            {
                Button(go);
            }
        }
        foreach (string name in new[] { "HideBtn", "AddSilverCoinBtn", "AddDiamondsBtn" })
        {
            Button(Add(name, root.transform));
        }
        Button(Add("HideShowBtn", root.transform.Find("showReward")));
        Button(Add("HideShowBtn", root.transform.Find("showGratis")));
        MonoSingleton<UIMgr>.Instance.ShowDlg(Enums.DlgId.DlgTurntable, null);
        Engine.RunFrame(Frame);
    }

    /// <summary>
    /// The object of that name in the UI, the one active in the hierarchy first.
    /// </summary>
    public static GameObject Find(string name)
    {
        return All(ui.transform).Where(t => t.gameObject.name == name).Select(t => t.gameObject).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();
    }

    public static bool IsButton(string name)
    {
        return Find(name)?.GetComponent<Button>() != null;
    }

    /// <summary>
    /// Taps a button as Unity's event system would: the tap reaches OnBtnListener only when the
    /// button is active in the hierarchy and its Image is a raycast target. Then a frame runs.
    /// </summary>
    public static bool Tap(string name)
    {
        GameObject btn = Find(name);
        bool hit = btn.activeInHierarchy && btn.GetComponent<Image>().raycastTarget;
        if (hit)
        {
            dlg.OnBtnListener(btn);
        }
        Engine.RunFrame(Frame);
        return hit;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Ceiling(seconds / Frame); i++)
        {
            Engine.RunFrame(Frame);
        }
    }

    /// <summary>
    /// Each active object of the UI with its text, its sprite and its alpha where below 1; the
    /// wheel's angle; the badge; the player's state.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Transform t in All(ui.transform).Where(t => t.gameObject.activeInHierarchy))
        {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            screen.Append(' ', 2 * Depth(t)).Append(t.gameObject.name);
            screen.Append(text != null ? $" \"{text.text}\"" : string.Empty).Append(image?.sprite != null ? $" sprite {image.sprite.name}" : string.Empty);
            screen.AppendLine(image != null && image.color.a < 1f ? $" alpha {image.color.a}" : string.Empty);
        }
        screen.AppendLine($"wheel at {Find("turntable").transform.localRotation.eulerAngles.z:0.#} degrees; badge {(Find("dot").activeSelf ? "shown" : "hidden")}");
        return screen.AppendLine(JsonSerializer.Serialize(AppData.Instance, Json)).ToString();
    }

    private static GameObject Add(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent;
        return go;
    }

    private static void Button(GameObject go)
    {
        if (go.GetComponent<Button>() == null)
        {
            go.AddComponent<Button>();
        }
        if (go.GetComponent<Image>() == null)
        {
            go.AddComponent<Image>();
        }
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static IEnumerable<Transform> All(Transform t)
    {
        return new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => All(t.GetChild(i))));
    }

    private static int Depth(Transform t)
    {
        return t.parent == null ? 0 : Depth(t.parent) + 1;
    }
}
