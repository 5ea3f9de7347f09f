/*
 * Shows the profile's gold as text and keeps it current by subscribing Refresh to the profile's
 * goldRefreshEvent while enabled, removing it again when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;


public class CoinDisplay : MonoBehaviour {
    public Text coinText;
	// Use this for initialization
	void Start () {
        Refresh(0);
	}

    public void Refresh(int gap) {
        if (coinText != null) {
            coinText.text = StrategyGameData.Instance.profile.Gold.ToString();
        }
        if (gap > 0) {
        }

    }
    void OnEnable()
    {
        Refresh(0);
        StrategyGameData.Instance.profile.goldRefreshEvent += Refresh;

    }


    void OnDisable()
    {
        // Skips unsubscribing when StrategyGameData.Instance is already null.
        if (StrategyGameData.Instance != null)
        {
            StrategyGameData.Instance.profile.goldRefreshEvent -= Refresh;
        }
    }

}
