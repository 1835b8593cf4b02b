/*
 * Shows the player's balance on a Text component and refreshes it each time CurrencySystem raises
 * OnMoneyUpdated. Set repeats the setup from Start, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyGUI : MonoBehaviour
{
    Text currencyText;

    public void Start()
    {
        currencyText = GetComponent<Text>();
        CurrencySystem.Instance.OnMoneyUpdated += UpdateSelf;
    }

    public void Set()
    {
        currencyText = GetComponent<Text>();
        CurrencySystem.Instance.OnMoneyUpdated += UpdateSelf;
    }

    void OnDestroy()
    {
        CurrencySystem.Instance.OnMoneyUpdated -= UpdateSelf;
    }

    public void UpdateSelf(float balance)
    {
        // Update UI
        currencyText.text =  balance.ToString();
    }
}
