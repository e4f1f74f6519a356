/*
 * Record describing one coin pack: its type, display text, coin amount, price, unlock level and
 * product identifier.
 */
using System;

public class CoinPackData
{
	public CoinPackData ()
	{
	}
	
	public CoinPackType Type{ get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public int Coins { get; set; }
	public float Price { get; set; }
	public int UnlockLevel { get; set; }
	public string ProductIdentifier { get; set; }
}
