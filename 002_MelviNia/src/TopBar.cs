using UnityEngine;

/// <summary>
/// The main menu's top bar: its buttons (0 energy, 2 team, 3 gold store, 4 silver store, 5
/// settings, 6 account, 7 activities) and the coin and energy counters. The coin counters can show
/// an amount set aside, such as the cost of the boosts picked before a match.
/// </summary>
[AddComponentMenu("Talvania/UI/Top Bar")]
public class TopBar : UINavigationBar
{
	public SpriteText goldCoinsText;

	public SpriteText silverCoinsText;

	public SpriteText energyText;

	public UIProgressBar energyBar;

	private int goldAside;

	private int silverAside;

	public void TemporaryCurrencyRemove(CurrencyType type, int amount)
	{
		SetAside(type, amount);
	}

	public void TemporaryCurrencyIncrease(CurrencyType type, int amount)
	{
		SetAside(type, -amount);
	}

	private void SetAside(CurrencyType type, int amount)
	{
		if (type == CurrencyType.GoldCoins)
		{
			goldAside += amount;
		}
		else if (type == CurrencyType.SilverCoins)
		{
			silverAside += amount;
		}
	}

	private void Update()
	{
		goldCoinsText.Text = (GlobalParams.Instance.GoldCoins - goldAside).ToString();
		silverCoinsText.Text = (GlobalParams.Instance.SilverCoins - silverAside).ToString();
		if (Energy.Instance != null)
		{
			energyText.Text = Energy.Instance.Amount + "/" + Energy.Instance.MaxEnergyAmount;
			energyBar.Value = Energy.Instance.BarFillPct;
		}
	}
}
