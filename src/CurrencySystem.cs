/// <summary>
/// The player's coins. A plain class, made on first use; the balance itself is the saved one
/// (SaveAndLoad), so it survives scene loads.
/// </summary>
public class CurrencySystem
{
	static CurrencySystem _instance;

	public static CurrencySystem Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CurrencySystem();
			}
			return _instance;
		}
	}

	public delegate void MoneyUpdated(float balance);
	MoneyUpdated moneyUpdated;

	// A new subscriber (a coin label) is handed the current balance at once, then every change.
	public event MoneyUpdated OnMoneyUpdated
	{
		add
		{
			moneyUpdated += value;
			value(Balance);
		}
		remove { moneyUpdated -= value; }
	}

	public float Balance
	{
		get { return SaveAndLoad.Instance.GetBalance(); }
	}

	// A negative amount pays for something; the new balance is saved and sent to the labels.
	public void AddMoney(float amount)
	{
		float balance = Balance + amount;
		SaveAndLoad.Instance.SaveBalance(balance);
		if (moneyUpdated != null)
		{
			moneyUpdated(balance);
		}
	}
}
