// Base of every dialog of the game.
using UnityEngine;

public class BaseDlg : MonoBehaviour
{
    /// <summary>
    /// Shows the dialog; obj is what its opener hands it.
    /// </summary>
    public virtual void OnShow(object obj)
    {
        this.gameObject.SetActive(true);
    }

    public void OnHide()
    {
        this.gameObject.SetActive(false);
    }
}
