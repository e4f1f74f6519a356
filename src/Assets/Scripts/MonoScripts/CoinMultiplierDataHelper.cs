/// <summary>
/// Defines the single coin multiplier offer and exposes it through a lazily created shared helper.
/// Unlike the other catalogues there is no table or type key, and GetItemData always returns the
/// same Item object.
/// </summary>
public class CoinMultiplierData
{
	public CoinMultiplierData ()
	{
	}
	
	public string Name { get; set; }
	public string Description { get; set; }
	/// <summary>
	/// A float, 2.99 for the one item, where the armor and magnet catalogues use int prices.
	/// </summary>
	public float Price { get; set; }
	public int UnlockLevel { get; set; }
	public string ProductIdentifier { get; set; }
}

public class CoinMultiplierDataHelper
{
	private CoinMultiplierData Item =  new CoinMultiplierData()
	{
		Name = "Coin Multiplier",
		Description = "This is a one-time purchase that doubles all coins collected during gameplay. A much needed feature if you want to speed up your progress and equip your eagle with the coolest upgrades in less time!",
		Price = 2.99f,
		UnlockLevel = 1,
		ProductIdentifier = "com.zalvavo.insaneeagles.coinmultiplier.coinmultiplier1"
		
	};
	
	private static CoinMultiplierDataHelper _sharedInstance = null;
	
	public static CoinMultiplierData GetItemData ()
	{
		if(_sharedInstance == null)
		{
			_sharedInstance = new CoinMultiplierDataHelper();
		}
		
		return _sharedInstance.Item;
	}
}
