/*
 * Shows the player's coin total and the level objective and reward texts, and opens the settings
 * and coin dialogs from its buttons. The first enabled instance becomes a static Instance that the
 * static text setters write through. Coins load from PlayerPrefs on enable.
 */
using UnityEngine;

using UnityEngine.UI;
public class HeaderFooter : MonoBehaviour
{

    public Text coinsText;
    public GameObject settings;
    public GameObject coinDialog;
    private int totalCoins;

    /// <summary>
    /// Every assignment saves the value under PlayerPrefs key "Coins" and refreshes the label.
    /// </summary>
    public int TotalCoins { get => totalCoins; set { totalCoins = value; PlayerPrefs.SetInt("Coins", value); PlayerPrefs.Save(); coinsText.text = TotalCoins.ToString(); } }
    public Text objectiveText;
    public Text successRewardText;

    public static HeaderFooter Instance;

    private void OnEnable()
    {
        // Only the first enabled instance is kept as Instance; later ones still load and show
        // coins.
        if (Instance == null)
        {
            Instance = this;
        }

        // New players start with 750 coins when no saved value exists.
        TotalCoins = PlayerPrefs.GetInt("Coins", 750);
    }

    public static void SetObjectiveText(string str)
    {
        Instance.objectiveText.text = str;
    }

    public static void SetRewardText(int reward)
    {
        Instance.successRewardText.text = reward.ToString();
    }

    public void SettingsButtonClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        settings.SetActive(true);
    }

    public void MoreCashButtonClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        coinDialog.SetActive(true);
    }
}
