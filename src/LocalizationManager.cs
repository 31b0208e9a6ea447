// Knows the language that the game shows.
using UnityEngine;

public class LocalizationManager : MonoSingleton<LocalizationManager>
{
    public bool isEnglish;

    private void Awake()
    {
        this.isEnglish = Application.systemLanguage == SystemLanguage.English;
    }
}
