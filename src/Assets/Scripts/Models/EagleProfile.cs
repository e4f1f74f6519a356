/*
 * Stores one player's saved state: eagle type, level and difficulty, equipped attachments,
 * inventory, energy, XP, coins and scores. EagleEnergyTracker reads and writes EnergyLevel and its
 * timestamp, and passes the profile to PersistenceManager.SaveEagleProfile.
 */
using System;
using System.Collections.Generic;

public class EagleProfile
{
	private List<EagleAttachmentType> _activeAttachments;
	
	public List<EagleAttachmentType> ActiveAttachments {
		get{
			return _activeAttachments;
		}
		set{
			_activeAttachments = value;
		}
	}
	
	private DifficultyLevel _difficultyLevel;
	
	public DifficultyLevel DifficultyLevel {
		get{
			return _difficultyLevel;
		}
		set{
			_difficultyLevel = value;
		}
	}
	
	private EagleLevel _eagleLevel;
	
	public EagleLevel EagleLevel {
		get{
			return _eagleLevel;
		}
		set{
			_eagleLevel = value;
		}
	}
	
	private EagleType _eagleType;
	
	public EagleType EagleType {
		get{
			return _eagleType;
		}
		set{
			_eagleType = value;
		}
	}
	
	/// <summary>
	/// EagleEnergyTracker keeps this in 0 to 7 by incrementing only below the maximum and
	/// decrementing only above zero. The setter itself accepts any value.
	/// </summary>
	private int _energyLevel;
	
	public int EnergyLevel {
		get{
			return _energyLevel;
		}
		set{
			_energyLevel = value;
		}
	}
	
	/// <summary>
	/// The moment the current refill countdown started. The tracker adds 30 minutes to it for each
	/// point it credits at start.
	/// </summary>
	private DateTime _energyLevelLastUpdateTimestamp;
	
	public DateTime EnergyLevelLastUpdateTimestamp {
		get{
			return _energyLevelLastUpdateTimestamp;
		}
		set{
			_energyLevelLastUpdateTimestamp = value;
		}
	}
	
	private EagleInventory _inventory;
	
	public EagleInventory Inventory {
		get{
			return _inventory;
		}
		set{
			_inventory = value;
		}
	}
	
	private int _bestSinglePlayerScoreInOneGame;
	
	public int BestSinglePlayerScoreInOneGame {
		get{
			return _bestSinglePlayerScoreInOneGame;
		}
		set {
			_bestSinglePlayerScoreInOneGame = value;
		}
	}
	
	private long _xP;
	
	public long XP {
		get{
			return _xP;
		}
		set{
			_xP = value;
		}
	}
	
	private long _coins;
	
	public long Coins {
		get{
			return _coins;
		}
		set {
			_coins = value;
		}
	}
	
	private long _totalSinglePlayerScore;
	
	public long TotalSinglePlayerScore {
		get{
			return _totalSinglePlayerScore;
		}
		
		set {
			_totalSinglePlayerScore = value;
		}
	}
	
	/// <summary>
	/// A new profile starts at full energy with the timestamp set to now, 10000 coins, an empty
	/// attachment list and a fresh inventory.
	/// </summary>
	public EagleProfile ()
	{
		_activeAttachments = new List<EagleAttachmentType>();
		_difficultyLevel = DifficultyLevel.Level01;
		_eagleLevel = EagleLevel.Level1;
		_eagleType = EagleType.BaldEagle;
		_energyLevel = EagleEnergyTracker.kMaximumEagleEngeryLevel;
		_energyLevelLastUpdateTimestamp = 	DateTime.Now;
		_inventory = new EagleInventory();
		_bestSinglePlayerScoreInOneGame = 0;
		_xP = 0;
		_coins = 10000;
		_totalSinglePlayerScore = 0;
	}
}
