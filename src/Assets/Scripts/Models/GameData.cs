/// <summary>
/// Holds per-run state: coins, score, XP, diamonds, health, speed, distance and elapsed time, plus
/// the availability and limits of each power-up and protective item. Limits and amounts come in
/// pairs, such as total and remaining hit capacity for helmet and armor, or magnet duration and
/// magnet time elapsed. All members are unchecked field wrappers.
/// </summary>
public class GameData
{
	/// <summary>
	/// GameData uses int for coins and XP, while EagleProfile stores them as long.
	/// </summary>
	private int _coins;
	
	public int Coins {
		get {
			return _coins;
		}
		set {
			_coins = value;
		}
	}
	
	private int _score;
	
	public int Score {
		get{
			return _score;
		}
		set {
			_score = value;
		}
	}
	
	private int _xp;
	
	public int XP {
		get{
			return _xp;
		}
		set{
			_xp = value;
		}
	}
	
	private int _diamond;
	
	public int Diamond {
		get{
			return _diamond;
		}
		set {
			_diamond = value;
		}
	}
	
	/// <summary>
	/// The constructor sets this to 1.0, and nothing in this class clamps it.
	/// </summary>
	private float _health;
	public float Health {
		get {
			return _health;
		}
		set {
			_health = value;
		}
	}
	
	private float _speedMph;

	public float SpeedMph {
		get {
			return _speedMph;
		}
		set {
			_speedMph = value;
		}
	}
	
	private float _distance;
	
	public float Distance {
		get {
			return _distance;
		}
		set {
			_distance = value;
		}
	}
	
	private float _timeElapsed;
	public float TimeElapsed {
		get {
			return _timeElapsed;
		}
		set {
			_timeElapsed = value;
		}
	}
	
	/// <summary>
	/// The three exo-wings members and TimeElapsed are not set by the constructor, so they start at
	/// the language defaults, false and 0.
	/// </summary>
	private bool _exoWingsAvailable;
	
	public bool ExoWingsAvailable {
		get {
			return _exoWingsAvailable;
		}
		set {
			_exoWingsAvailable = value;
		}
	}
	
	private float _exoWingsSpeedBoostFactor;
	
	public float ExoWingsSpeedBoostFactor {
		get {
			return _exoWingsSpeedBoostFactor;
		}
		set {
			_exoWingsSpeedBoostFactor = value;
		}
	}
	
	private float _exoWingsEnergyLossReductionFactor;
	
	public float ExoWingsEnergyLossReductionFactor {
		get {
			return _exoWingsEnergyLossReductionFactor;
		}
		set {
			_exoWingsEnergyLossReductionFactor = value;
		}
	}
	
	private bool _jetPackAvailable;
	
	public bool JetPackAvailable{
		get {
			return _jetPackAvailable;
		}
		set {
			_jetPackAvailable = value;
		}
	}
	
	private float _jetPackBoostFactor;
	
	public float JetPackBoostFactor {
		get {
			return _jetPackBoostFactor;
		}
		set {
			_jetPackBoostFactor = value;
		}
	}
	
	private float _jetPackBoostDuration;
	
	public float JetPackBoostDuration {
		get {
			return _jetPackBoostDuration;
		}
		set {
			_jetPackBoostDuration = value;
		}
	}
	
	/// <summary>
	/// Capacity and the count of fuel available are separate values, and nothing here keeps the
	/// count at or below the capacity.
	/// </summary>
	private int _jetPackCapacity;
	
	public int JetPackCapacity {
		get {
			return _jetPackCapacity;
		}
		set{
			_jetPackCapacity = value;
		}
	}
	
	private int _numberOfJetPackFuelAvailable;
	
	public int NumberOfJetPackFuelAvailable {
		get {
			return _numberOfJetPackFuelAvailable;
		}
		set{
			_numberOfJetPackFuelAvailable = value;
		}
	}
	
	/// <summary>
	/// Availability flags are independent of their numbers, so a false flag does not clear the
	/// matching range, duration or capacity.
	/// </summary>
	private bool _coinMagnetAvailable;
	
	public bool CoinMagnetAvailable {
		get {
			return _coinMagnetAvailable;
		}
		set {
			_coinMagnetAvailable = value;
		}
	}
	
	private float _coinMagnetEffectRange;
	
	public float CoinMagnetEffectRange {
		get {
			return _coinMagnetEffectRange;
		}
		set {
			_coinMagnetEffectRange = value;
		}
	}
	
	/// <summary>
	/// Duration and CoinMagnetTimeElapsed sit side by side with no logic tying them, and both start
	/// at 0.
	/// </summary>
	private float _coinMagnetDuration;
	
	public float CoinMagnetDuration {
		get {
			return _coinMagnetDuration;
		}
		set {
			_coinMagnetDuration = value;
		}
	}
	
	private float _coinMagnetTimeElapsed;
	
	public float CoinMagnetTimeElapsed {
		get {
			return _coinMagnetTimeElapsed;
		}
		set {
			_coinMagnetTimeElapsed = value;
		}
	}
	
	private bool _missileLauncherAvailable;
	
	public bool MissileLauncherAvailable {
		get {
			return _missileLauncherAvailable;
		}
		set {
			_missileLauncherAvailable = value;
		}
	}
	
	/// <summary>
	/// As with the jetpack, capacity and the number of missiles available are independent, with no
	/// bound enforced here.
	/// </summary>
	private int _missileLauncherCapacity;
	
	public int MissileLauncherCapacity {
		get {
			return _missileLauncherCapacity;
		}
		set{
			_missileLauncherCapacity = value;
		}
	}
	
	private int _numberOfMissilesAvailable;
	
	public int NumberOfMissilesAvailable{
		get {
			return _numberOfMissilesAvailable;
		}
		set{
			_numberOfMissilesAvailable = value;
		}
	}
	
	private bool _helmetAvailable;
	
	public bool HelmetAvailable {
		get {
			return _helmetAvailable;
		}
		set {
			_helmetAvailable = value;
		}
	}
	
	/// <summary>
	/// Total and remaining are stored separately. Both start at 0, and nothing in this class
	/// decrements or resets the remaining count.
	/// </summary>
	private int _helmetTotalHitCapacity;
	
	public int HelmetTotalHitCapacity {
		get {
			return _helmetTotalHitCapacity;
		}
		set {
			_helmetTotalHitCapacity = value;
		}
	}
	
	private int _helmetRemainingHitCapacity;
	
	public int HelmetRemainingHitCapacity {
		get {
			return _helmetRemainingHitCapacity;
		}
		set {
			_helmetRemainingHitCapacity = value;
		}
	}
	
	private bool _armorAvailable;
	
	public bool ArmorAvailable {
		get {
			return _armorAvailable;
		}
		set {
			_armorAvailable = value;
		}
	}
	
	/// <summary>
	/// Uses the same total and remaining pairing as the helmet.
	/// </summary>
	private int _armorTotalHitCapacity;
	
	public int ArmorTotalHitCapacity {
		get {
			return _armorTotalHitCapacity;
		}
		set {
			_armorTotalHitCapacity = value;
		}
	}
	
	private int _armorRemainingHitCapacity;
	
	public int ArmorRemainingHitCapacity {
		get {
			return _armorRemainingHitCapacity;
		}
		set {
			_armorRemainingHitCapacity = value;
		}
	}
	
	private bool _coinMultiplierAvailable;
	
	public bool CoinMultiplierAvailable {
		get {
			return _coinMultiplierAvailable;
		}
		set {
			_coinMultiplierAvailable = value;
		}
	}
	
	/// <summary>
	/// Only the constructor gives this a non-zero default, 0.8.
	/// </summary>
	private float _maximumDistanceForTimeTrialChallenge;
	
	public float MaximumDistanceForTimeTrialChallenge{
		get {
			return _maximumDistanceForTimeTrialChallenge;
		}
		set {
			_maximumDistanceForTimeTrialChallenge = value;
		}
	}
	
	/// <summary>
	/// Resets a run to its starting values: counts and factors zero, every item unavailable, health
	/// 1.0. Members not listed keep their language defaults.
	/// </summary>
	public GameData()
	{
		_coins = 0;
		_score = 0;
		_xp = 0;
		_diamond = 0;
		_health = 1.0f;
		_speedMph = 0.0f;
		
		_distance = 0.0f;
		
		_jetPackAvailable = false;
		_jetPackBoostFactor = 0.0f;
		_jetPackBoostDuration = 0.0f;
		_jetPackCapacity = 0;
		_numberOfJetPackFuelAvailable = 0;
		
		_coinMagnetAvailable = false;
		_coinMagnetEffectRange = 0.0f;
		_coinMagnetDuration = 0.0f;
		_coinMagnetTimeElapsed = 0.0f;
		
		_missileLauncherAvailable = false;
		_missileLauncherCapacity = 0;
		_numberOfMissilesAvailable = 0;
		
		_helmetAvailable = false;
		_helmetTotalHitCapacity = 0;
		_helmetRemainingHitCapacity = 0;
		
		_armorAvailable = false;
		_armorTotalHitCapacity = 0;
		_armorRemainingHitCapacity = 0;
		
		_coinMultiplierAvailable = false;
		
		_maximumDistanceForTimeTrialChallenge = 0.8f;
	}
}
