/// <summary>
/// Plain data shapes for saved settings, eagle profiles, game state, in-app purchase records,
/// multiplayer results and mission progress, whose public fields are mapped to and from JSON by
/// name. Every class except IEInventory carries a SerializationReferenceName giving its JSON file.
/// IEInventory is reached only through the inventory field of IEEagleProfile. The enum-typed fields
/// store values of the game's own enums.
/// </summary>
[SerializationReferenceName("IEGameSettingsDataJson.json")]
public class IEGameSettings{
	public int vfxQuality;
	public int controlMode;
	public int cameraView;
	public double sfxVolume;
	public double musicVolume;
	public double tiltSensitivity;
	public double touchSensitivity;
	
	public IEGameSettings()
	{
	}
}

/// <summary>
/// Has no file attribute of its own because it is stored nested inside an eagle profile.
/// </summary>
public class IEInventory{
	public int coinMultiplier;
	public int coinMagnetLevel2;
	public int coinMagnetLevel3;
	public int coinMagnetLevel4;
	public int missiles;
	public int energyJuice;
	public int jetpackFuel;
	public string attachments;
	
	public IEInventory()
	{
	}
}

[SerializationReferenceName("IEEagleProfileDataJson.json")]
public class IEEagleProfile{
	public EagleType eagleType;
	public EagleLevel eagleLevel;
	public DifficultyLevel difficultyLevel;
	/// <summary>
	/// XP, coins and total score are held as text, so callers must parse them before doing
	/// arithmetic.
	/// </summary>
	public string xP;
	public string coins;
	public string totalSinglePlayerScore;
	public int bestSinglePlayerScoreInOneGame;
	public int energyLevel;
	public IEInventory inventory;
	public string activeAttachments;
	public string energyLevelLastUpdateTimestamp;
}

[SerializationReferenceName("IEGameStateDataJson.json")]
public class IEGameState{
	public int isTutorialCompleted;
	public int isMainMenuSwipeDisplayed;
	public GameEnvironment environment;
	public EagleType currentEagleProfileType;
	/// <summary>
	/// The score fields here are also strings, unlike the int scores in the profile.
	/// </summary>
	public string multiplayerScore;
	public string leaderBoardScore;
	public string lastSyncedScore;
}

[SerializationReferenceName("IEInAppTransactionDataJson.json")]
public class IEInAppTransactionData{
	public string orderIdentifier;
	public string productIdentifier;
	public string purchaseTime;
	public int purchaseState;
	public string developerPayload;
	public string notificationIdentifier;
	public int startId;
}

[SerializationReferenceName("IEInAppPaymentStatusDataJson.json")]
public class IEInAppPaymentStatusData{
	public string productIdentifier;
	public int paymentInProgress;
}

/// <summary>
/// The only file name here that carries a subfolder.
/// </summary>
[SerializationReferenceName("MultiPlayerMatches/IEMultiplayerGameResult.json")]
public class IEMultiPlayerGameResult{
	public string player1Name;
	public EagleType player1EagleType;
	public DifficultyLevel player1DifficultyLevel;
	public string player2Name;
	public EagleType player2EagleType;
	public DifficultyLevel player2DifficultyLevel;
	public string matchDate;
	public int xPRewards;
	public int coinRewards;
	public GameEnvironment environment;
	public MultiplayerMode challengeType;
}

[SerializationReferenceName("IEMissionsStatusDataJson.json")]
public class IEMissionStatus{
	public EagleType eagleType;
	public int missionId;
	public int isComplete;
	/// <summary>
	/// Progress and the distance and duration counters are doubles; the other counters are whole
	/// numbers.
	/// </summary>
	public double missionProgress;
	public int gameRounds;
	public double timeElapsedSeconds;
	public int xpCount;
	public int preyCount;
	public int coinsSpend;
	public double distanceCovered;
	public int numberOfBridgesCovered;
	public double flapWingDuration;
	public int collectibleCount;
}
