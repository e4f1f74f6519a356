/*
 * Moves the game's settings, overall state, per-eagle profiles, in-app payment and transaction
 * records, multiplayer results and mission progress between C# model objects and Java helper
 * classes on Android. Each save copies a model into a flat IE-prefixed transfer object, serializes
 * it with LitJson and passes the JSON string to a newly constructed AndroidJavaObject helper. Each
 * load runs the other way: it gets a JSON string from a helper, maps it onto a transfer object and
 * converts it back into the model. Across the bridge, booleans travel as 0/1 integers, 64-bit
 * counters and dates as strings, and attachment lists as comma-separated integers. The only state
 * kept between calls is a static cache of locally built placeholder eagle profiles, and
 * GetGameState relies on GetEagleProfile to load the current eagle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
/// <summary>
/// Class used to extract settings and game state from the platform native
/// </summary>
public class PersistenceManager
{
    /// <summary>
    /// Prefix for every Java helper class name. Each method builds the full class name as this
    /// prefix plus "." plus the helper's name, so changing it changes the target of every bridge
    /// call in the class.
    /// </summary>
    public const string kAndroidNameSpace = "com.zalvavo.insaneeagles";
    /// <summary>
    /// Cache of dummy eagle profiles by eagle type.
    /// </summary>
    static Dictionary<EagleType, EagleProfile> _eagleProfileList = null;

    /// <summary>
    /// Returns a placeholder StringBuffer.
    /// </summary>
    /// <param name="bufferSize">Buffer size.</param>
    private static string GetStringBuffer(int bufferSize)
    {
        StringBuilder sb = new StringBuilder(" ", bufferSize);
        // Ensure trailing String terminator
        sb.Append('\0');
        sb.Append('*', (sb.Capacity - 2));
        return sb.ToString();
    }

    /// <summary>
    /// Gets the game settings.
    /// </summary>
    /// <returns>The game settings.</returns>
    public static GameSettingsData GetGameSettings()
    {
        // Every property below is set from the JSON, so the defaults of this new object do not
        // survive into the result.
        GameSettingsData gameSettings = new GameSettingsData();
        AndroidJavaObject gameSettingsDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".GameSettingsDataAccessHelper");
        // The helper returns the stored settings as a JSON string, and LitJson matches its keys to
        // the IEGameSettings fields by name.
        string gameSettingsJsonString = gameSettingsDataAccessHelper.Call<string>("getGameSettingsFromDb");
        IEGameSettings iEGameSettings = LitJson.JsonMapper.ToObject<IEGameSettings>(gameSettingsJsonString);
        // The stored integers are cast to the enums without a range check. An integer with no
        // matching member becomes an unnamed enum value and does not cause an error.
        gameSettings.VFXQuality = (GameVFXQuality)iEGameSettings.vfxQuality;
        gameSettings.ControlMode = (GameControlMode)iEGameSettings.controlMode;
        gameSettings.CameraView = (GameCameraView)iEGameSettings.cameraView;
        // The volume and sensitivity values are cast to float for GameSettingsData.
        // SaveGameSettings writes them back without a cast.
        gameSettings.MusicVolume = (float)iEGameSettings.musicVolume;
        gameSettings.SFXVolume = (float)iEGameSettings.sfxVolume;
        gameSettings.TiltSensitivity = (float)iEGameSettings.tiltSensitivity;
        gameSettings.TouchSensitivity = (float)iEGameSettings.touchSensitivity;
        return gameSettings;
    }


    /// <summary>
    /// Saves the game settings.
    /// </summary>
    /// <param name="gameSettings">Game settings.</param>
    public static void SaveGameSettings(GameSettingsData gameSettings)
    {
        // Mirror of GetGameSettings. The enums are stored as their integer values, which
        // GetGameSettings casts back on load.
        IEGameSettings iEGameSettings = new IEGameSettings();
        iEGameSettings.vfxQuality = (int)gameSettings.VFXQuality;
        iEGameSettings.controlMode = (int)gameSettings.ControlMode;
        iEGameSettings.cameraView = (int)gameSettings.CameraView;
        iEGameSettings.sfxVolume = gameSettings.SFXVolume;
        iEGameSettings.musicVolume = gameSettings.MusicVolume;
        iEGameSettings.tiltSensitivity = gameSettings.TiltSensitivity;
        iEGameSettings.touchSensitivity = gameSettings.TouchSensitivity;
        // The whole settings object goes across as one JSON string in a single call to the Java
        // helper.
        string gameSettingsJSONString = LitJson.JsonMapper.ToJson(iEGameSettings);
        AndroidJavaObject gameSettingsDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".GameSettingsDataAccessHelper");
        gameSettingsDataAccessHelper.Call("saveGameSettingsToDb", gameSettingsJSONString);

    }


    /// <summary>
    /// Gets the game state.
    /// </summary>
    /// <returns>The game state.</returns>
    public static GameState GetGameState()
    {
        GameState gameState = new GameState();
        IEGameState iEGameState =  new IEGameState();
        AndroidJavaObject gameStateDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".GameStateDataAccessHelper");
        // Loads the saved game state as one JSON object. The current eagle's full profile is not
        // in it, only its type, so it is fetched separately further down.
        string gameStateJSONString = gameStateDataAccessHelper.Call<string>("getGameStateFromDb");
        iEGameState = LitJson.JsonMapper.ToObject<IEGameState>(gameStateJSONString);
        // Flags are stored as integers, and only exactly 1 counts as true. For example 0, 2 or -1
        // all give false here.
        if(iEGameState.isTutorialCompleted == 1)
        {
            gameState.IsTutorialCompleted = true;
        }
        else
        {
            gameState.IsTutorialCompleted = false;
        }
        if(iEGameState.isMainMenuSwipeDisplayed == 1)
        {
            gameState.IsMainMenuSwipeShowed = true;
        }
        else
        {
            gameState.IsMainMenuSwipeShowed = false;
        }
        // The environment value is copied through unchanged in both directions.
        gameState.Environment = iEGameState.environment;
        // Scores arrive as text, matching the ToString() output written by SaveGameState. TryParse
        // leaves the value at 0 when the text is missing or not a number. For example "12345"
        // gives 12345, while null or "abc" gives 0.
        long lastSavedScore = 0;
        long.TryParse(iEGameState.lastSyncedScore, out lastSavedScore);
        gameState.LastSyncedScore = lastSavedScore;
        long multiplayerScore = 0;
        long.TryParse(iEGameState.multiplayerScore, out multiplayerScore);
        gameState.MultiplayerScore = multiplayerScore;
        long leaderBoardScore = 0;
        long.TryParse(iEGameState.leaderBoardScore, out leaderBoardScore);
        gameState.LeaderBoardScore = leaderBoardScore;
        // A second bridge round trip loads the full profile for the stored eagle type through
        // GetEagleProfile, which then becomes the current profile.
        gameState.CurrentEagleProfile = GetEagleProfile(iEGameState.currentEagleProfileType);
        return gameState;
    }

    /// <summary>
    /// Saves the game state.
    /// </summary>
    /// <param name="gameState">Game state.</param>
    public static void SaveGameState(GameState gameState)
    {
        IEGameState iEGameState = new IEGameState();
        // Encodes each flag as 1 or 0, the form GetGameState decodes.
        if(gameState.IsMainMenuSwipeShowed == true)
        {
            iEGameState.isMainMenuSwipeDisplayed = 1;
        }
        else
        {
            iEGameState.isMainMenuSwipeDisplayed = 0;
        }
        if (gameState.IsTutorialCompleted == true)
        {
            iEGameState.isTutorialCompleted = 1;
        }
        else
        {
            iEGameState.isTutorialCompleted = 0;
        }
        // Only the current profile's type is written here. The profile's own data is saved only
        // through SaveEagleProfile, and a null CurrentEagleProfile throws a NullReferenceException
        // at this line.
        iEGameState.currentEagleProfileType = gameState.CurrentEagleProfile.EagleType;
        iEGameState.environment = gameState.Environment;
        // The long scores are written as decimal text, for example 9876543210 becomes
        // "9876543210", which GetGameState parses back with long.TryParse.
        iEGameState.lastSyncedScore = gameState.LastSyncedScore.ToString();
        iEGameState.multiplayerScore = gameState.MultiplayerScore.ToString();
        iEGameState.leaderBoardScore = gameState.LeaderBoardScore.ToString();
        string gameStateJSONString = LitJson.JsonMapper.ToJson(iEGameState);
        AndroidJavaObject gameStateDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".GameStateDataAccessHelper");
        gameStateDataAccessHelper.Call("saveGameStateToDb", gameStateJSONString);
    }

    /// <summary>
    /// Gets the eagle profile.
    /// </summary>
    /// <returns>The eagle profile.</returns>
    /// <param name="eagleType">Eagle type.</param>
    public static EagleProfile GetEagleProfile(EagleType eagleType)
    {

        // Builds a profile from the stored JSON for one eagle type, turning the string and integer
        // encodings used by SaveEagleProfile back into longs, dates, enum lists and booleans.
        EagleProfile eagleProfile = new EagleProfile();
        AndroidJavaObject eagleProfileDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".EagleProfileDataAccessHelper");
        // The eagle type is passed as its integer value so the Java helper can pick the matching
        // stored profile.
        string eagleProfileJSONString = eagleProfileDataAccessHelper.Call<string>("getEagleProfileFromDb", (int)eagleType);
        IEEagleProfile iEEagleProfile = LitJson.JsonMapper.ToObject<IEEagleProfile>(eagleProfileJSONString);
        // Overwrites whatever type the JSON carried with the requested one, so the returned
        // profile always reports the type it was asked for.
        iEEagleProfile.eagleType = eagleType;
        eagleProfile.EagleType = iEEagleProfile.eagleType;
        eagleProfile.EagleLevel = iEEagleProfile.eagleLevel;
        eagleProfile.DifficultyLevel = iEEagleProfile.difficultyLevel;
        // XP, coins and total score travel as strings. Text that is missing or cannot be parsed
        // gives 0.
        long savedXP = 0;
        long.TryParse(iEEagleProfile.xP, out savedXP);
        eagleProfile.XP = savedXP;
        long savedCoins = 0;
        long.TryParse(iEEagleProfile.coins, out savedCoins);
        eagleProfile.Coins = savedCoins;
        long totalSinglePlayerScore = 0;
        long.TryParse(iEEagleProfile.totalSinglePlayerScore, out totalSinglePlayerScore);
        eagleProfile.TotalSinglePlayerScore = totalSinglePlayerScore;
        eagleProfile.BestSinglePlayerScoreInOneGame = iEEagleProfile.bestSinglePlayerScoreInOneGame;
        eagleProfile.EnergyLevel = iEEagleProfile.energyLevel;
        // Dates are stored as text written by DateTime.ToString() in SaveEagleProfile and are read
        // back with DateTime.TryParse, both using the current culture.
        System.DateTime savedEnergyTimestamp;
        if (!System.DateTime.TryParse(iEEagleProfile.energyLevelLastUpdateTimestamp, out savedEnergyTimestamp))
        {
            // When there is no readable timestamp, the current local time is used, so the energy
            // level looks as if it has just been updated.
            savedEnergyTimestamp = System.DateTime.Now;
        }
        eagleProfile.EnergyLevelLastUpdateTimestamp = savedEnergyTimestamp;
        // Active attachments are stored as comma-separated integers. For example "3,5,12" adds the
        // attachment types with values 3, 5 and 12 in that order. A null or empty string adds
        // nothing.
        string activeAttachmentsString = iEEagleProfile.activeAttachments;
        if (!string.IsNullOrEmpty(activeAttachmentsString))
        {
            string[] attachmentTypeStringArray = activeAttachmentsString.Split(new char[] { ',' });
            for (int attachmentTypeCounter = 0; attachmentTypeCounter < attachmentTypeStringArray.Length; attachmentTypeCounter++)
            {
                int attachmentInt = -1;
                int.TryParse(attachmentTypeStringArray[attachmentTypeCounter], out attachmentInt);
                if (attachmentInt != -1)
                {
                    eagleProfile.ActiveAttachments.Add((EagleAttachmentType)attachmentInt);
                }
            }
        }
        // Each inventory flag counts as true only when it is stored as exactly 1.
        if (iEEagleProfile.inventory.coinMultiplier == 1)
        {
            eagleProfile.Inventory.CoinMultiplier = true;
        }
        else
        {
            eagleProfile.Inventory.CoinMultiplier = false;
        }
        if (iEEagleProfile.inventory.coinMagnetLevel2 == 1)
        {
            eagleProfile.Inventory.CoinMagnetLevel2 = true;
        }
        else 
        {
            eagleProfile.Inventory.CoinMagnetLevel2 = false;
        }
        if (iEEagleProfile.inventory.coinMagnetLevel3 == 1)
        {
            eagleProfile.Inventory.CoinMagnetLevel3 = true;
        }
        else
        {
            eagleProfile.Inventory.CoinMagnetLevel3 = false;
        }
        if (iEEagleProfile.inventory.coinMagnetLevel4 == 1)
        {
            eagleProfile.Inventory.CoinMagnetLevel4 = true;
        }
        else
        {
            eagleProfile.Inventory.CoinMagnetLevel4 = false;
        }
        // Consumable counts are copied directly with no conversion.
        eagleProfile.Inventory.Missiles = iEEagleProfile.inventory.missiles;
        eagleProfile.Inventory.EnergyJuice = iEEagleProfile.inventory.energyJuice;
        eagleProfile.Inventory.JetpackFuel = iEEagleProfile.inventory.jetpackFuel;
        // Owned attachments use the same comma-separated integer format as the active attachments
        // above and are decoded the same way into the inventory's list.
        string attachmentsString = iEEagleProfile.inventory.attachments;
        if (!string.IsNullOrEmpty(attachmentsString))
        {
            string[] attachmentTypeStringArray = attachmentsString.Split(new char[] { ',' });
            for (int attachmentTypeCounter = 0; attachmentTypeCounter < attachmentTypeStringArray.Length; attachmentTypeCounter++)
            {
                int attachmentInt = -1;
                int.TryParse(attachmentTypeStringArray[attachmentTypeCounter], out attachmentInt);
                if (attachmentInt != -1)
                {
                    eagleProfile.Inventory.Attachments.Add((EagleAttachmentType)attachmentInt);
                }
            }
        }
        return eagleProfile;
    }


    /// <summary>
    /// Saves the eagle profile.
    /// </summary>
    /// <param name="eagleProfile">Eagle profile.</param>
    public static void SaveEagleProfile(EagleProfile eagleProfile)
    {
        // Reverse of GetEagleProfile. It flattens the profile into the transfer object, using
        // strings for longs and dates, comma lists for attachments and 0/1 for flags.
        IEEagleProfile iEEagleProfile = new IEEagleProfile();
        // Gives the nested inventory transfer object an instance before its fields are assigned
        // below.
        iEEagleProfile.inventory = new IEInventory();
        iEEagleProfile.eagleType = eagleProfile.EagleType;
        iEEagleProfile.eagleLevel = eagleProfile.EagleLevel;
        iEEagleProfile.difficultyLevel = eagleProfile.DifficultyLevel;
        // Long values are written as decimal text, which GetEagleProfile parses back with
        // long.TryParse.
        iEEagleProfile.xP = eagleProfile.XP.ToString();
        iEEagleProfile.coins = eagleProfile.Coins.ToString();
        iEEagleProfile.totalSinglePlayerScore = eagleProfile.TotalSinglePlayerScore.ToString();
        iEEagleProfile.bestSinglePlayerScoreInOneGame = eagleProfile.BestSinglePlayerScoreInOneGame;
        iEEagleProfile.energyLevel = eagleProfile.EnergyLevel;
        // Written with DateTime.ToString() in the current culture's format. GetEagleProfile reads
        // it back with DateTime.TryParse and uses the current time if it cannot be parsed.
        iEEagleProfile.energyLevelLastUpdateTimestamp = eagleProfile.EnergyLevelLastUpdateTimestamp.ToString();

        // Joins the attachment enum values with commas and no trailing comma. For example [3, 5,
        // 12] becomes "3,5,12", and an empty list becomes "", which GetEagleProfile reads as no
        // attachments.
        StringBuilder activeAttachmentsStringBuilder = new StringBuilder();
        for (int activeAttachmentsCounter = 0; activeAttachmentsCounter < eagleProfile.ActiveAttachments.Count; activeAttachmentsCounter++)
        {
            activeAttachmentsStringBuilder.Append(((int)eagleProfile.ActiveAttachments[activeAttachmentsCounter]).ToString());
            // A comma goes after every element except the last, so the index check compares
            // against Count - 1.
            if (activeAttachmentsCounter < eagleProfile.ActiveAttachments.Count - 1)
            {
                activeAttachmentsStringBuilder.Append(",");
            }
        }
        iEEagleProfile.activeAttachments = activeAttachmentsStringBuilder.ToString();
        iEEagleProfile.inventory.missiles = eagleProfile.Inventory.Missiles;
        iEEagleProfile.inventory.energyJuice = eagleProfile.Inventory.EnergyJuice;
        iEEagleProfile.inventory.jetpackFuel = eagleProfile.Inventory.JetpackFuel;
        // Same joining rule as for the active attachments, applied to the owned attachments.
        StringBuilder attachmentsStringBuilder = new StringBuilder();
        for (int attachmentsCounter = 0; attachmentsCounter < eagleProfile.Inventory.Attachments.Count; attachmentsCounter++)
        {
            attachmentsStringBuilder.Append(((int)eagleProfile.Inventory.Attachments[attachmentsCounter]).ToString());
            if (attachmentsCounter < eagleProfile.Inventory.Attachments.Count - 1)
            {
                attachmentsStringBuilder.Append(",");
            }
        }
        iEEagleProfile.inventory.attachments = attachmentsStringBuilder.ToString();
        // Each flag is stored as 1 for true and 0 for false, the only values GetEagleProfile maps
        // back.
        if (eagleProfile.Inventory.CoinMultiplier == true)
        {
            iEEagleProfile.inventory.coinMultiplier = 1;
        }
        else
        {
            iEEagleProfile.inventory.coinMultiplier = 0;
        }
        if (eagleProfile.Inventory.CoinMagnetLevel2 == true)
        {
            iEEagleProfile.inventory.coinMagnetLevel2 = 1;
        }
        else
        {
            iEEagleProfile.inventory.coinMagnetLevel2 = 0;
        }
        if (eagleProfile.Inventory.CoinMagnetLevel3 == true)
        {
            iEEagleProfile.inventory.coinMagnetLevel3 = 1;
        }
        else
        {
            iEEagleProfile.inventory.coinMagnetLevel3 = 0;
        }
        if (eagleProfile.Inventory.CoinMagnetLevel4 == true)
        {
            iEEagleProfile.inventory.coinMagnetLevel4 = 1;
        }
        else
        {
            iEEagleProfile.inventory.coinMagnetLevel4 = 0;
        }
        string eagleProfileJSONString = LitJson.JsonMapper.ToJson(iEEagleProfile);
        AndroidJavaObject eagleProfileDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".EagleProfileDataAccessHelper");
        eagleProfileDataAccessHelper.Call("saveEagleProfileToDb", eagleProfileJSONString);
    }


    /// <summary>
    /// Gets the status of the in app payment for a single product identifier.
    /// </summary>
    /// <returns>The in app payment status.</returns>
    /// <param name="paymentStatus">Payment status.</param>
    public static InAppPaymentStatusData GetInAppPaymentStatus(InAppPaymentStatusData paymentStatus)
    {
        InAppPaymentStatusData paymentStatusData = new InAppPaymentStatusData();
        AndroidJavaObject paymentHelper = new AndroidJavaObject(kAndroidNameSpace + ".InAppPaymentStatusDataAccessHelper");
        string paymentStatusJSONString = paymentHelper.Call<string>("getInAppPaymentStatus");
        IEInAppPaymentStatusData iEInAppPaymentStatusData = new IEInAppPaymentStatusData();
        iEInAppPaymentStatusData.productIdentifier = paymentStatus.ProductIdentifier;
        if (iEInAppPaymentStatusData.paymentInProgress == 1)
        {
            paymentStatusData.PaymentInProgress = true;
        }
        else
        {
            paymentStatusData.PaymentInProgress = false;
        }
        return paymentStatusData;
    }

    /// <summary>
    /// Gets a list of the satus of the in app payment for all products.
    /// </summary>
    /// <returns>The in app payment status list.</returns>
    public static InAppPaymentStatusData[] GetInAppPaymentStatusList()
    {
        // Stays null when the bridge returns null or an empty string, so callers must check for
        // null rather than for an empty array.
        InAppPaymentStatusData[] paymentStatusData = null;
        AndroidJavaObject paymentHelper = new AndroidJavaObject(kAndroidNameSpace + ".InAppPaymentStatusDataAccessHelper");
        string paymentStatusJSONString = paymentHelper.Call<string>("getInAppPaymentStatus");
        if (!string.IsNullOrEmpty(paymentStatusJSONString))
        {
            // The helper returns a JSON array with one entry per product. The result array is
            // sized to match, and entries keep their order.
            IEInAppPaymentStatusData[] iEInAppPaymentStatusDataList = LitJson.JsonMapper.ToObject<IEInAppPaymentStatusData[]>(paymentStatusJSONString);
            paymentStatusData = new InAppPaymentStatusData[iEInAppPaymentStatusDataList.Length];
            for (int paymentStatusCounter = 0; paymentStatusCounter < iEInAppPaymentStatusDataList.Length; paymentStatusCounter++)
            {
                paymentStatusData[paymentStatusCounter] = new InAppPaymentStatusData();
                paymentStatusData[paymentStatusCounter].ProductIdentifier = iEInAppPaymentStatusDataList[paymentStatusCounter].productIdentifier;
                // Here any value other than 0 counts as in progress. Most other flags in this
                // class count as true only when they equal exactly 1.
                if (iEInAppPaymentStatusDataList[paymentStatusCounter].paymentInProgress == 0)
                {
                    paymentStatusData[paymentStatusCounter].PaymentInProgress = false;
                }
                else
                {
                    paymentStatusData[paymentStatusCounter].PaymentInProgress = true;
                }
            }
        }
        return paymentStatusData;
    }

    /// <summary>
    /// Saves the status of the in app payment for a single product identifier.
    /// </summary>
    /// <param name="inAppPaymentStatusData">In app payment status data.</param>
    public static void SaveInAppPaymentStatus(InAppPaymentStatusData inAppPaymentStatusData)
    {
        // Saves one product's status per call. The product identifier and the flag are the only
        // fields sent.
        IEInAppPaymentStatusData iEInAppPaymentStatusData = new IEInAppPaymentStatusData();
        iEInAppPaymentStatusData.productIdentifier = inAppPaymentStatusData.ProductIdentifier;
        // The flag goes across as 1 or 0.
        if (inAppPaymentStatusData.PaymentInProgress)
        {
            iEInAppPaymentStatusData.paymentInProgress = 1;
        }
        else 
        {
            iEInAppPaymentStatusData.paymentInProgress = 0;
        }
        string paymentStatusJSONString = LitJson.JsonMapper.ToJson(iEInAppPaymentStatusData);
        AndroidJavaObject paymentHelper = new AndroidJavaObject(kAndroidNameSpace + ".InAppPaymentStatusDataAccessHelper");
        paymentHelper.Call("saveInAppPaymentStatus", paymentStatusJSONString);
    }

    /// <summary>
    /// Gets all the existing in app transactions.
    /// </summary>
    /// <returns>The all in app transactions.</returns>
    public static InAppTransactionData[] GetAllInAppTransactions()
    {
        // Stays null both when the bridge returns an empty string and when it returns an empty
        // JSON array, because the array is allocated only when there is at least one entry.
        InAppTransactionData[] inAppTransactionDataList = null;
        AndroidJavaObject inAppTransactionHelper = new AndroidJavaObject(kAndroidNameSpace + ".InAppTransactionDataAccessHelper");
        string inAppTransactionDataJSONString = inAppTransactionHelper.Call<string>("getAllInAppTransactions");
        if (!string.IsNullOrEmpty(inAppTransactionDataJSONString))
        {
            // LitJson maps a JSON array of transaction objects onto the transfer type, matching
            // fields by name.
            IEInAppTransactionData[] iEInAppTransactionDataList = LitJson.JsonMapper.ToObject<IEInAppTransactionData[]>(inAppTransactionDataJSONString);
            if (iEInAppTransactionDataList.Length > 0)
            {
                inAppTransactionDataList = new InAppTransactionData[iEInAppTransactionDataList.Length];
                for (int inAppTransactionCounter = 0; inAppTransactionCounter < iEInAppTransactionDataList.Length; inAppTransactionCounter++)
                {
                    inAppTransactionDataList[inAppTransactionCounter] = new InAppTransactionData();
                    inAppTransactionDataList[inAppTransactionCounter].OrderIdentifier = iEInAppTransactionDataList[inAppTransactionCounter].orderIdentifier;
                    inAppTransactionDataList[inAppTransactionCounter].ProductIdentifier = iEInAppTransactionDataList[inAppTransactionCounter].productIdentifier;
                    // The purchase time, state and payload are copied unchanged in both
                    // directions, with no parsing.
                    inAppTransactionDataList[inAppTransactionCounter].PurchaseTime = iEInAppTransactionDataList[inAppTransactionCounter].purchaseTime;
                    inAppTransactionDataList[inAppTransactionCounter].PurchaseState = iEInAppTransactionDataList[inAppTransactionCounter].purchaseState;
                    inAppTransactionDataList[inAppTransactionCounter].DeveloperPayload = iEInAppTransactionDataList[inAppTransactionCounter].developerPayload;
                }
            }
        }
        return inAppTransactionDataList;
    }

    /// <summary>
    /// Saves the in app transaction.
    /// </summary>
    /// <param name="inAppTransactionData">In app transaction data.</param>
    public static void SaveInAppTransaction(InAppTransactionData inAppTransactionData)
    {
        // Saves one transaction per call by copying its five fields into the transfer object.
        IEInAppTransactionData iEInAppTransactionData = new IEInAppTransactionData();
        iEInAppTransactionData.orderIdentifier = inAppTransactionData.OrderIdentifier;
        iEInAppTransactionData.productIdentifier = inAppTransactionData.ProductIdentifier;
        iEInAppTransactionData.purchaseTime = inAppTransactionData.PurchaseTime;
        iEInAppTransactionData.purchaseState = inAppTransactionData.PurchaseState;
        iEInAppTransactionData.developerPayload = inAppTransactionData.DeveloperPayload;
        AndroidJavaObject inAppTransactionHelper = new AndroidJavaObject(kAndroidNameSpace + ".InAppTransactionDataAccessHelper");
        string inAppTransactionJSONString = LitJson.JsonMapper.ToJson(iEInAppTransactionData);
        // The helper receives the serialized transaction as its only argument.
        inAppTransactionHelper.Call("saveInAppTransaction", inAppTransactionJSONString);
    }

    /// <summary>
    /// Gets the multi player game result list.
    /// </summary>
    /// <returns>The multi player game result list.</returns>
    public static MultiPlayerGameResult[] GetMultiPlayerGameResultList()
    {
        // Starts as an empty array rather than null, so callers get an array they can iterate even
        // when nothing is stored. The payment and transaction lists above return null instead.
        MultiPlayerGameResult[] multiplayerGameResult = new MultiPlayerGameResult[0];
        AndroidJavaObject multiplayerGameResultHelper = new AndroidJavaObject(kAndroidNameSpace + ".MultiPlayerDataAccessHelper");
        string multiPlayerGameResultJSONString = multiplayerGameResultHelper.Call<string>("getMultiPlayerDetailsFromDb");
        if (!string.IsNullOrEmpty(multiPlayerGameResultJSONString))
        {
            // The result array is sized from the parsed array, and each entry is converted field
            // by field in the same order.
            IEMultiPlayerGameResult[] iEMultiPlayerGameResult = LitJson.JsonMapper.ToObject<IEMultiPlayerGameResult[]>(multiPlayerGameResultJSONString);
            int multiPlayerGameResultCount = 0;
            multiPlayerGameResultCount = iEMultiPlayerGameResult.Length;
            multiplayerGameResult = new MultiPlayerGameResult[multiPlayerGameResultCount];
            if (multiPlayerGameResultCount > 0)
            {
                for (int multiPlayerCoutner = 0; multiPlayerCoutner < multiPlayerGameResultCount; multiPlayerCoutner++)
                {
                    multiplayerGameResult[multiPlayerCoutner] = new MultiPlayerGameResult();
                    multiplayerGameResult[multiPlayerCoutner].Player1Name = iEMultiPlayerGameResult[multiPlayerCoutner].player1Name;
                    multiplayerGameResult[multiPlayerCoutner].Player1EagleType = iEMultiPlayerGameResult[multiPlayerCoutner].player1EagleType;
                    multiplayerGameResult[multiPlayerCoutner].Player1DifficultyLevel = iEMultiPlayerGameResult[multiPlayerCoutner].player1DifficultyLevel;
                    multiplayerGameResult[multiPlayerCoutner].Player2Name = iEMultiPlayerGameResult[multiPlayerCoutner].player2Name;
                    multiplayerGameResult[multiPlayerCoutner].Player2EagleType = iEMultiPlayerGameResult[multiPlayerCoutner].player2EagleType;
                    multiplayerGameResult[multiPlayerCoutner].Player2DifficultyLevel = iEMultiPlayerGameResult[multiPlayerCoutner].player2DifficultyLevel;
                    System.DateTime savedMatchDate;
                    // Match dates travel as text from DateTime.ToString(). Text that cannot be
                    // parsed falls back to the current local time.
                    if (!System.DateTime.TryParse(iEMultiPlayerGameResult[multiPlayerCoutner].matchDate, out savedMatchDate))
                    {
                        savedMatchDate = System.DateTime.Now;
                    }
                    multiplayerGameResult[multiPlayerCoutner].MatchDate = savedMatchDate;
                    // Rewards, environment and challenge type are copied without conversion.
                    multiplayerGameResult[multiPlayerCoutner].XPRewards = iEMultiPlayerGameResult[multiPlayerCoutner].xPRewards;
                    multiplayerGameResult[multiPlayerCoutner].CoinRewards = iEMultiPlayerGameResult[multiPlayerCoutner].coinRewards;
                    multiplayerGameResult[multiPlayerCoutner].Environment = iEMultiPlayerGameResult[multiPlayerCoutner].environment;
                    multiplayerGameResult[multiPlayerCoutner].ChallengeType = iEMultiPlayerGameResult[multiPlayerCoutner].challengeType;
                }
            }
        }
        return multiplayerGameResult;
    }

    /// <summary>
    /// Saves the multi player game result.
    /// </summary>
    /// <param name="multiPlayerGameResult">Multi player game result.</param>
    public static void SaveMultiPlayerGameResult(MultiPlayerGameResult multiPlayerGameResult)
    {
        // Saves a single match result per call. It copies the fields back into the transfer shape,
        // with the date as text.
        IEMultiPlayerGameResult iEMultiPlayerGameResult = new IEMultiPlayerGameResult();
        iEMultiPlayerGameResult.player1Name = multiPlayerGameResult.Player1Name;
        iEMultiPlayerGameResult.player1EagleType = multiPlayerGameResult.Player1EagleType;
        iEMultiPlayerGameResult.player1DifficultyLevel = multiPlayerGameResult.Player1DifficultyLevel;
        iEMultiPlayerGameResult.player2Name = multiPlayerGameResult.Player2Name;
        iEMultiPlayerGameResult.player2EagleType = multiPlayerGameResult.Player2EagleType;
        iEMultiPlayerGameResult.player2DifficultyLevel = multiPlayerGameResult.Player2DifficultyLevel;
        // Current-culture date text, which GetMultiPlayerGameResultList parses back with
        // DateTime.TryParse.
        iEMultiPlayerGameResult.matchDate = multiPlayerGameResult.MatchDate.ToString();
        iEMultiPlayerGameResult.xPRewards = multiPlayerGameResult.XPRewards;
        iEMultiPlayerGameResult.coinRewards = multiPlayerGameResult.CoinRewards;
        iEMultiPlayerGameResult.environment = multiPlayerGameResult.Environment;
        iEMultiPlayerGameResult.challengeType = multiPlayerGameResult.ChallengeType;
        string multiPlayerJSONString = LitJson.JsonMapper.ToJson(iEMultiPlayerGameResult);
        AndroidJavaObject multiPlayerHelper = new AndroidJavaObject(kAndroidNameSpace + ".MultiPlayerDataAccessHelper");
        multiPlayerHelper.Call("saveMultiPlayerDetailsToDb", multiPlayerJSONString);
    }

    /// <summary>
    /// Gets the dummy eagle profile.
    /// </summary>
    /// <returns>The dummy eagle profile.</returns>
    /// <param name="eagleType">Eagle type.</param>
    private static EagleProfile GetDummyEagleProfile(EagleType eagleType)
    {
        // The cache dictionary is created on first use, so nothing needs to run before this
        // method.
        if (_eagleProfileList == null)
        {
            _eagleProfileList = new Dictionary<EagleType, EagleProfile>();
        }
        // A profile is built only the first time a type is asked for. Later calls return that same
        // cached instance.
        if (!_eagleProfileList.ContainsKey(eagleType))
        {
            _eagleProfileList.Add(eagleType, CreateDummyEagleProfile(eagleType));
        }
        return _eagleProfileList[eagleType];
    }
    /// <summary>
    /// Creates the dummy eagle profile.
    /// </summary>
    /// <returns>The dummy eagle profile.</returns>
    /// <param name="eagleType">Eagle type.</param>
    private static EagleProfile CreateDummyEagleProfile(EagleType eagleType)
    {
        // Builds a fixed placeholder profile for each known eagle type, filled with hard-coded
        // attachments, stats and inventory.
        EagleProfile eagleProfile = new EagleProfile();
        eagleProfile.EagleType = eagleType;
        // The lists are created here so the Add calls in the switch below have a list to add to.
        eagleProfile.ActiveAttachments = new List<EagleAttachmentType>();
        // Placeholder energy timestamps start at the moment the profile is built.
        eagleProfile.EnergyLevelLastUpdateTimestamp = System.DateTime.Now;
        eagleProfile.Inventory = new EagleInventory();
        eagleProfile.Inventory.Attachments = new List<EagleAttachmentType>();
        // An eagle type with no case below keeps only the type, the empty lists and the timestamp
        // set above. Every other property keeps its default.
        switch (eagleType)
        {
            // Lowest-tier placeholder, with leather gear and level 1 equipment active.
            case EagleType.BaldEagle:
                {
                    // Set the bald eagles profile details
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.HelmetLeather1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.BodyArmorLeather1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.ExoWingsLevel1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.JetpackLevel1Style1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.MissileLauncherLevel1);
                    //Bald eagle stats
                    eagleProfile.BestSinglePlayerScoreInOneGame = 100;
                    eagleProfile.Coins = 1000;
                    eagleProfile.DifficultyLevel = DifficultyLevel.Level01;
                    eagleProfile.EagleLevel = EagleLevel.Level1;
                    eagleProfile.EnergyLevel = 7;
                    eagleProfile.TotalSinglePlayerScore = 300;
                    eagleProfile.XP = 500;
                    //Bald Eagle inventory and boosters
                    eagleProfile.Inventory.CoinMultiplier = false;
                    eagleProfile.Inventory.CoinMagnetLevel2 = true;
                    eagleProfile.Inventory.CoinMagnetLevel3 = false;
                    eagleProfile.Inventory.CoinMagnetLevel4 = false;
                    eagleProfile.Inventory.EnergyJuice = 0;
                    eagleProfile.Inventory.JetpackFuel = 20;
                    eagleProfile.Inventory.Missiles = 40;
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.HelmetLeather1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.BodyArmorLeather1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.ExoWingsLevel1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.JetpackLevel1Style1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.MissileLauncherLevel3);
                }
                break;
            // Second tier, with metal gear active and level 2 wings and jetpack.
            case EagleType.HarpyEagle:
                {
                    // Set the harpy eagles profile details
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.HelmetMetal1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.BodyArmorMetal1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.ExoWingsLevel2);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.JetpackLevel2Style2);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.MissileLauncherInsane);
                    // Harpy eagle stats
                    eagleProfile.BestSinglePlayerScoreInOneGame = 500;
                    eagleProfile.Coins = 5000;
                    eagleProfile.DifficultyLevel = DifficultyLevel.Level06;
                    eagleProfile.EagleLevel = EagleLevel.Level2;
                    eagleProfile.EnergyLevel = 7;
                    eagleProfile.TotalSinglePlayerScore = 900;
                    eagleProfile.XP = 200000;
                    //Harpy Eagle inventory and boosters
                    eagleProfile.Inventory.CoinMultiplier = false;
                    eagleProfile.Inventory.CoinMagnetLevel2 = false;
                    eagleProfile.Inventory.CoinMagnetLevel3 = true;
                    eagleProfile.Inventory.CoinMagnetLevel4 = false;
                    eagleProfile.Inventory.EnergyJuice = 0;
                    eagleProfile.Inventory.JetpackFuel = 40;
                    eagleProfile.Inventory.Missiles = 75;
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.HelmetMetal1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.BodyArmorMetal1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.ExoWingsLevel2);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.JetpackLevel2Style2);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.MissileLauncherLevel2);
                }
                break;
            // Third tier, with carbon-fiber gear and the highest-level wings active.
            case EagleType.EuropeWhiteTailedEagle:
                {
                    //Set the european white tailed eagles profile details
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.HelmetCarbonFiber1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.BodyArmorCarbonFiber1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.ExoWingsInsane);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.JetpackLevel3Style4);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.MissileLauncherLevel3);
                    //European white tailed eagle stats
                    eagleProfile.BestSinglePlayerScoreInOneGame = 1000;
                    eagleProfile.Coins = 10000;
                    eagleProfile.DifficultyLevel = DifficultyLevel.Level11;
                    eagleProfile.EagleLevel = EagleLevel.Level3;
                    eagleProfile.EnergyLevel = 7;
                    eagleProfile.TotalSinglePlayerScore = 2000;
                    eagleProfile.XP = 1250500;
                    //European white tailed eagle inventory and boosters
                    eagleProfile.Inventory.CoinMultiplier = false;
                    eagleProfile.Inventory.CoinMagnetLevel2 = false;
                    eagleProfile.Inventory.CoinMagnetLevel3 = false;
                    eagleProfile.Inventory.CoinMagnetLevel4 = true;
                    eagleProfile.Inventory.EnergyJuice = 0;
                    eagleProfile.Inventory.JetpackFuel = 35;
                    eagleProfile.Inventory.Missiles = 45;
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.HelmetCarbonFiber1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.BodyArmorCarbonFiber1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.ExoWingsInsane);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.JetpackLevel3Style4);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.MissileLauncherLevel3);
                }
                break;
            // Fourth tier, with four active attachments and no wings entry, and both the coin
            // multiplier and the level 4 magnet owned.
            case EagleType.CrownedEagle:
                {
                    //Set the crowned eagles profile details
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.HelmetDiamond1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.BodyArmorDiamond1);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.JetpackInsaneStyle3);
                    eagleProfile.ActiveAttachments.Add(EagleAttachmentType.MissileLauncherInsane);
                    //Crowned eagle stats
                    eagleProfile.BestSinglePlayerScoreInOneGame = 5000;
                    eagleProfile.Coins = 50000;
                    eagleProfile.DifficultyLevel = DifficultyLevel.Level16;
                    eagleProfile.EagleLevel = EagleLevel.Level4;
                    eagleProfile.EnergyLevel = 7;
                    eagleProfile.TotalSinglePlayerScore = 10000;
                    eagleProfile.XP = 2605000;
                    //Crowned eagle inventory and boosters
                    eagleProfile.Inventory.CoinMultiplier = true;
                    eagleProfile.Inventory.CoinMagnetLevel2 = false;
                    eagleProfile.Inventory.CoinMagnetLevel3 = false;
                    eagleProfile.Inventory.CoinMagnetLevel4 = true;
                    eagleProfile.Inventory.EnergyJuice = 0;
                    eagleProfile.Inventory.JetpackFuel = 30;
                    eagleProfile.Inventory.Missiles = 25;
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.HelmetDiamond1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.BodyArmorDiamond1);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.JetpackInsaneStyle3);
					eagleProfile.Inventory.Attachments.Add(EagleAttachmentType.MissileLauncherInsane);
                }
                break;
            // This placeholder has no active or owned attachments, only stats and zeroed
            // consumables.
            case EagleType.AsianStellersEagle:
                {
                    //Asian stellers eagle stats
                    eagleProfile.BestSinglePlayerScoreInOneGame = 0;
                    eagleProfile.Coins = 500000;
                    eagleProfile.DifficultyLevel = DifficultyLevel.Level01;
                    eagleProfile.EagleLevel = EagleLevel.Level1;
                    eagleProfile.EnergyLevel = 2;
                    eagleProfile.TotalSinglePlayerScore = 100;
                    eagleProfile.XP = 60;
                    //Asian stellers eagle inventory and boosters
                    eagleProfile.Inventory.CoinMultiplier = false;
                    eagleProfile.Inventory.CoinMagnetLevel2 = false;
                    eagleProfile.Inventory.CoinMagnetLevel3 = false;
                    eagleProfile.Inventory.CoinMagnetLevel4 = false;
                    eagleProfile.Inventory.EnergyJuice = 0;
                    eagleProfile.Inventory.JetpackFuel = 0;
                    eagleProfile.Inventory.Missiles = 0;
                }
                break;
        }
        return eagleProfile;
    }

    /// <summary>
    /// Returns the mission ids stored as completed for the given eagle type, read from a JSON
    /// integer array.
    /// </summary>
    public static List<int> GetCompletedMissionIds(EagleType eagleType)
    {
        // The empty default means the method returns an empty list, never null, when the bridge
        // returns nothing.
        int[] completedMissionIds = new int[0];
        AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
        string missionDataAccessHelerCompletedMissionIdsString = missionDataAccessHelper.Call<string>("getCompletedMissionIds", (int)eagleType);
        if (!string.IsNullOrEmpty(missionDataAccessHelerCompletedMissionIdsString))
        {
            // Expects a JSON array of integers. For example "[2,7]" gives a list holding 2 and 7.
            completedMissionIds = LitJson.JsonMapper.ToObject<int[]>(missionDataAccessHelerCompletedMissionIdsString);
        }
        return new List<int>(completedMissionIds);
    }

    /// <summary>
    /// Sends the given ids as a JSON integer array together with the eagle type's integer value.
    /// The Java helper's "addCompletedMissionIds" call decides how they combine with the ids
    /// already stored.
    /// </summary>
    public static void AddCompletedMissionIds(List<int> completedMissionIds, EagleType eagleType)
    {
        int[] completedMissionIdsArray = completedMissionIds.ToArray();
        AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
        string missionDataAccessHelerCompletedMissionIdsString = LitJson.JsonMapper.ToJson(completedMissionIdsArray);
        // The arguments go in the order the Java method takes them: the JSON string first, then
        // the type.
        missionDataAccessHelper.Call("addCompletedMissionIds", missionDataAccessHelerCompletedMissionIdsString, (int)eagleType);
    }

    /// <summary>
    /// Calls the Java helper's "deleteMissions" with the eagle type's integer value. Nothing is
    /// read back.
    /// </summary>
    public static void ResetMissions(EagleType eagleType)
    {
        AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
        missionDataAccessHelper.Call("deleteMissions", (int)eagleType);
    }

    /// <summary>
    /// Creates a fresh status record for each mission id, with every counter at zero and not
    /// complete. For example ids [4, 9] become two records, both with isComplete 0 and all progress
    /// fields 0.
    /// </summary>
    public static void AddMissions(EagleType eagleType, List<int> missionIds)
    {
        int missionIdCount = missionIds.Count;
        // One record per id, in list order. An empty list still makes the bridge call, with an
        // empty JSON array.
        IEMissionStatus[] missionStatusList = new IEMissionStatus[missionIdCount];
        for (int missionCounter = 0; missionCounter < missionIdCount; missionCounter++)
        {
            missionStatusList[missionCounter] = new IEMissionStatus();
            missionStatusList[missionCounter].eagleType = eagleType;
            missionStatusList[missionCounter].missionId = missionIds[missionCounter];
            missionStatusList[missionCounter].isComplete = 0;
            missionStatusList[missionCounter].missionProgress = 0;
            missionStatusList[missionCounter].gameRounds = 0;
            missionStatusList[missionCounter].timeElapsedSeconds = 0;
            missionStatusList[missionCounter].xpCount = 0;
            missionStatusList[missionCounter].preyCount = 0;
            missionStatusList[missionCounter].coinsSpend = 0;
            missionStatusList[missionCounter].distanceCovered = 0;
            missionStatusList[missionCounter].numberOfBridgesCovered = 0;
            missionStatusList[missionCounter].flapWingDuration = 0;
            missionStatusList[missionCounter].collectibleCount = 0;
        }
        AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
        string missionStatusListJSON = LitJson.JsonMapper.ToJson(missionStatusList);
        // All new records are sent in a single call as one JSON array.
        missionDataAccessHelper.Call("addMissions", missionStatusListJSON);
    }

    /// <summary>
    /// Loads the stored status records for an eagle type and pairs each record with its mission
    /// definition.
    /// </summary>
    public static List<GameMissionStatus> GetMissionsForEagleProfile(EagleType eagleType)
    {
        List<GameMissionStatus> missionStatusList = new List<GameMissionStatus>();
        AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
        // A null or empty reply leaves the returned list empty, never null.
        string missionStatusListJSON = missionDataAccessHelper.Call<string>("getMissionStatus", (int)eagleType);
        if (!string.IsNullOrEmpty(missionStatusListJSON))
        {
            IEMissionStatus[] missionStatusArray = LitJson.JsonMapper.ToObject<IEMissionStatus[]>(missionStatusListJSON);
            for (int missionCounter = 0; missionCounter < missionStatusArray.Length; missionCounter++)
            {
                GameMissionStatus gameMissionStatus = new GameMissionStatus();
                // Each record stores only the mission id. The full mission object is looked up
                // from the shared GameMissionList instance by that id.
                gameMissionStatus.Mission = GameMissionList.GetSharedInstance().GetGameMission(missionStatusArray[missionCounter].missionId);
                // A mission counts as complete only when the stored value is exactly 1.
                gameMissionStatus.IsComplete = missionStatusArray[missionCounter].isComplete == 1 ? true : false;
                // Progress, elapsed time, distance and flap duration are cast to float for the
                // model. The integer counters are copied directly.
                gameMissionStatus.MissionProgress = (float)missionStatusArray[missionCounter].missionProgress;
                gameMissionStatus.GameRounds = missionStatusArray[missionCounter].gameRounds;
                gameMissionStatus.TimeElapsedSeconds = (float)missionStatusArray[missionCounter].timeElapsedSeconds;
                gameMissionStatus.XpCount = missionStatusArray[missionCounter].xpCount;
                gameMissionStatus.PreyCount = missionStatusArray[missionCounter].preyCount;
                gameMissionStatus.CoinsSpend = missionStatusArray[missionCounter].coinsSpend;
                gameMissionStatus.DistanceCovered = (float)missionStatusArray[missionCounter].distanceCovered;
                gameMissionStatus.NumberOfBridgesCovered = missionStatusArray[missionCounter].numberOfBridgesCovered;
                gameMissionStatus.FlapWingDuration = (float)missionStatusArray[missionCounter].flapWingDuration;
                gameMissionStatus.CollectibleCount = missionStatusArray[missionCounter].collectibleCount;
                missionStatusList.Add(gameMissionStatus);
            }
        }
        return missionStatusList;
    }

    /// <summary>
    /// Writes the current progress of each given mission back for this eagle type, using the same
    /// record shape that AddMissions creates.
    /// </summary>
    public static void UpdateMissionsForEagleProfile(EagleType eagleType, List<GameMissionStatus> missions)
    {
        int missionCount = missions.Count;
        // An empty list makes no bridge call at all.
        if (missionCount > 0)
        {
            IEMissionStatus[] missionStatusList = new IEMissionStatus[missionCount];
            for (int missionCounter = 0; missionCounter < missionCount; missionCounter++)
            {
                missionStatusList[missionCounter] = new IEMissionStatus();
                missionStatusList[missionCounter].eagleType = eagleType;
                // Reads the id from the attached mission definition, so every status passed in
                // needs a non-null Mission.
                missionStatusList[missionCounter].missionId = missions[missionCounter].Mission.MissionId;
                // Completion goes back as 1 or 0, the form GetMissionsForEagleProfile decodes.
                missionStatusList[missionCounter].isComplete = missions[missionCounter].IsComplete ? 1 : 0;
                missionStatusList[missionCounter].missionProgress = missions[missionCounter].MissionProgress;
                missionStatusList[missionCounter].gameRounds = missions[missionCounter].GameRounds;
                missionStatusList[missionCounter].timeElapsedSeconds = missions[missionCounter].TimeElapsedSeconds;
                missionStatusList[missionCounter].xpCount = missions[missionCounter].XpCount;
                missionStatusList[missionCounter].preyCount = missions[missionCounter].PreyCount;
                missionStatusList[missionCounter].coinsSpend = missions[missionCounter].CoinsSpend;
                missionStatusList[missionCounter].distanceCovered = missions[missionCounter].DistanceCovered;
                missionStatusList[missionCounter].numberOfBridgesCovered = missions[missionCounter].NumberOfBridgesCovered;
                missionStatusList[missionCounter].flapWingDuration = missions[missionCounter].FlapWingDuration;
                missionStatusList[missionCounter].collectibleCount = missions[missionCounter].CollectibleCount;
            }
            AndroidJavaObject missionDataAccessHelper = new AndroidJavaObject(kAndroidNameSpace + ".MissionDataAccessHelper");
            string missionStatusListJSON = LitJson.JsonMapper.ToJson(missionStatusList);
            // All records go across as one JSON array in a single call.
            missionDataAccessHelper.Call("updateMissionStatus", missionStatusListJSON);
        }
    }

    /// <summary>
    /// Builds three placeholder statuses, each pointing at a randomly picked mission from the
    /// shared mission list, with every progress field left at its default.
    /// </summary>
    private static List<GameMissionStatus> GetDummyMissionStatusList()
    {
        List<GameMissionStatus> dummyMissionStatusList = new List<GameMissionStatus>();

        List<GameMission> missionList = GameMissionList.GetSharedInstance().GetGameMissions();
        GameMissionStatus missionStatus1 = new GameMissionStatus();
        // The integer overload of Random.Range excludes its upper bound, so with 10 missions the
        // index runs from 0 to 9. The three picks are independent and can repeat, and an empty
        // mission list makes the indexing throw.
        missionStatus1.Mission = missionList[Random.Range(0, missionList.Count)];
        dummyMissionStatusList.Add(missionStatus1);

        GameMissionStatus missionStatus2 = new GameMissionStatus();
        missionStatus2.Mission = missionList[Random.Range(0, missionList.Count)];
        dummyMissionStatusList.Add(missionStatus2);

        GameMissionStatus missionStatus3 = new GameMissionStatus();
        missionStatus3.Mission = missionList[Random.Range(0, missionList.Count)];
        dummyMissionStatusList.Add(missionStatus3);

        return dummyMissionStatusList;
    }
}
