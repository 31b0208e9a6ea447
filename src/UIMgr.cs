// The UI root: opens the game's dialogs.
using Enums = Constants.Enums;

public class UIMgr : MonoSingleton<UIMgr>
{
    /// <summary>
    /// Shows the dialog under this root named after id and hands it obj.
    /// </summary>
    public void ShowDlg(Enums.DlgId id, object obj)
    {
        this.transform.Find(id.ToString()).GetComponent<BaseDlg>().OnShow(obj);
    }
}
