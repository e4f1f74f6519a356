/*
 * Holds a profile's purchased items: flags for the coin multiplier and coin magnet levels 2 to 4,
 * counts of energy juice, jetpack fuel and missiles, and a list of owned attachment types. Every
 * member is a plain field wrapper with no checks.
 */
using System.Collections.Generic;

public class EagleInventory
{
	private bool _coinMultiplier;
	public bool CoinMultiplier {
		get {
			return _coinMultiplier;
		}
		set{
			_coinMultiplier = value;
		}
	}
	
	private bool _coinMagnetBoosterLevel2;
	
	public bool CoinMagnetLevel2 {
		get {
			return _coinMagnetBoosterLevel2;
		}
		set {
			_coinMagnetBoosterLevel2 = value;
		}
	}
	
	private bool _coinMagnetBoosterLevel3;
	
	public bool CoinMagnetLevel3 {
		get {
			return _coinMagnetBoosterLevel3;
		}
		set {
			_coinMagnetBoosterLevel3 = value;
		}
	}
	
	private bool _coinMagnetBoosterLevel4;
	
	public bool CoinMagnetLevel4 {
		get {
			return _coinMagnetBoosterLevel4;
		}
		set {
			_coinMagnetBoosterLevel4 = value;
		}
	}
	
	private int _energyJuice;
	
	public int EnergyJuice {
		get {
			return _energyJuice;
		}
		set {
			_energyJuice = value;
		}
	}
	
	private int _jetpackFuel;
	
	public int JetpackFuel {
		get{
			return _jetpackFuel;
		}
		
		set {
			_jetpackFuel = value;
		}
	}
	
	private int _missiles;
	
	public int Missiles {
		get{
			return _missiles;
		}
		
		set {
			_missiles = value;
		}
	}
	
	/// <summary>
	/// The setter accepts null and replaces the constructor's empty list with whatever is assigned.
	/// </summary>
	private List<EagleAttachmentType> _attachments;
	
	public List<EagleAttachmentType> Attachments {
		get{
			return _attachments;
		}
		set{
			_attachments = value;
		}
	}
	
	/// <summary>
	/// Starts with nothing owned: flags false, counts zero and an empty, non-null attachment list.
	/// </summary>
	public EagleInventory ()
	{
		_coinMultiplier = false;
		_coinMagnetBoosterLevel2 = false;
		_coinMagnetBoosterLevel3 = false;
		_coinMagnetBoosterLevel4 = false;
		_energyJuice = 0;
		_jetpackFuel = 0;
		_missiles = 0;
		_attachments = new List<EagleAttachmentType>();
	}
}
