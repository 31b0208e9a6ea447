/*
 * Every half second of unscaled time, shows the dot only while the player has at least one ticket.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableDot : MonoBehaviour
{
    [SerializeField]
    private GameObject dot;

    private float timer;
    private void Update()
    {
        timer += Time.unscaledDeltaTime;
        if (timer > 0.5F)
        {

            timer = 0;
            dot.SetActive(AppData.Instance.gratisCount > 0);

        }

    }

}
