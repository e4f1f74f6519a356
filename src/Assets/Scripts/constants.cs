/*
 * Gathers the game's shared enumerations and a few plain message structs, with no methods or
 * state. The enums name screens, fonts, menu items, dialogs, scenes, shop categories, eagles,
 * difficulty, environments, attachments, tutorial steps and level objects. Some set their first
 * member to 1, so that 0 names nothing; the others start at 0. Either way each value is fixed by
 * its position in the list. The structs hold only public string, byte and bool fields, and every
 * one but CommandMessage carries a PlayerId string.
 */
using UnityEngine;

/// <summary>
/// Members number 1 to 12 in declaration order, and the default value 0 names no resolution.
/// </summary>
public enum UIScreenResolution
{
    iPhone = 1,
    iPhoneRetina,
    iPhoneRetina5,
    iPhoneRetina6,
    iPhoneRetina6Plus,
    iPad,
    iPadRetina,
    GalaxyTab,
    GalaxyS3,
    GalaxyS2,
    MotorolaRacer,
    FreeAspect
}

/// <summary>
/// Screens number from 1 (Splash) to 59 (EarnCoins); HelpPage1 to HelpPage10 run 12 to 21, so page
/// n is 11 + n.
/// </summary>
public enum UIScreen {
    Splash=1,
    MainMenu,
    Settings,
    Help,
    HUD,
    PauseMenu,
    MessageBox,
    GameLoading,
    GameTips,
    CommonAssetSet1,
    CommonAssetSet2,
    HelpPage1,
    HelpPage2,
    HelpPage3,
    HelpPage4,
    HelpPage5,
    HelpPage6,
    HelpPage7,
    HelpPage8,
    HelpPage9,
    HelpPage10,
    CommonAssetSet3,
    MainMenuHud,
    MultiPlayerMode,
    /// <summary>
    /// These tutorial names do not share values with GameTutorialState: NavigateTutorial is 25 here
    /// but 0 there, and FinishTutorial (30) sits right after PickPreyTutorial instead of last, so
    /// CoinTutorial is 31 here against 5 there, and no single offset maps one enum onto the other.
    /// </summary>
    NavigateTutorial,
    FlapWingsTutorial,
    JetpackTutorial,
    FireMissileTutorial,
    PickPreyTutorial,
    FinishTutorial,
    CoinTutorial,
    JetpackIntroduction,
    LevelTutorial,
    LifeTutorial,
    MissileTutorial,
    PauseTutorial,
    ScoreTutorial,
    SpeedTutorial,
    Common,
    MyEagles,
    EnvironmentSelection,
    History,
    LeaderBoard,
    MissionStatus,
    SinglePlayerGameOver,
    MultiplayerGameOver,
    LevelUpScreen,
    /// <summary>
    /// The shop screens run 48 to 56; the EagleShopCategory member here is only a name and has no
    /// numeric link to the separate EagleShopCategory enum.
    /// </summary>
    EagleShopCommon,
    EagleShopCategory,
    EagleShopHelmetItem,
    EagleShopArmorItem,
    EagleShopJectpackItem,
    EagleShopMissileLauncherItem,
    EagleShopExoWingsItem,
    EagleShopCoinPacksItem,	
    EagleShopMiscellaneousItem,
    MultiplayerChallenge,
    MultiplayerAccept,
    EarnCoins
}

/// <summary>
/// Starts at 0 and numbers by declaration order, not by colour or size: the two later LightYellow
/// entries land at 10 and 11, after the red group, and the last entry is 14.
/// </summary>
public enum ScreenFont
{
    HelveticaGold16=0,
    HelveticaGold20,   
    HelveticaGold24,    
    HelveticaLightYellow16,
    HelveticaLightYellow20,
    HelveticaRedFont10,
    HelveticaRedFont12,
    HelveticaRedFont16,
    HelveticaRedFont20,
    HelveticaRedFont24,
    HelveticaLightYellow24,
    HelveticaLightYellow12,
    HelveticaGoldFont14,
    HelveticaFont10,
    HelveticaFont14
}

/// <summary>
/// Items run 1 (SinglePlayer) to 10 (LeaderBoard); the trailing comma is legal and adds no member.
/// </summary>
public enum MainMenuItem
{
    SinglePlayer=1,
    MultiPlayer,
    EagleShop,
    MyEagles,
    Settings,
    Help,
    Facebook,
    Twitter,
    SwitchEagle,
    LeaderBoard,
}

public enum SettingsTab
{
    General=1,
    Controls,
}

/// <summary>
/// Unlike the dialog result and type enums, this one starts at 0, so an unset context reads as
/// Info; RestorPurchase is 10.
/// </summary>
public enum MessageDialogContext
{
    Info,
    MyEaglesBuyCoins,
    ShopItemBuyCoins,
    InappBillingNotSetup,
    InappInternetNotFound,
    HostGameCancelled,
    JoinGameCancelled,
    MultiplayerDisconnect,
    TwitterShare,
    FacebookShare,
    RestorPurchase
}

/// <summary>
/// Ok is 3 here but 1 in MessageDialogType, so same-named members of the two enums cannot be
/// compared or cast by value; 0 is no result.
/// </summary>
public enum MessageDialogResult
{
    Yes = 1,
    No,
    Ok,
    Cancel,
}

/// <summary>
/// Each of the three combinations uses only words that also appear among MessageDialogResult's
/// members.
/// </summary>
public enum MessageDialogType
{
    Ok = 1,
    OkCancel,
    YesNo,
}

/// <summary>
/// Scenes number 1 to 5 in this order, leaving 0 unnamed.
/// </summary>
public enum Scene
{
    SplashScene = 1,
    MenuScene,
    GameLoadingScene,
    GameScene,
    GameTutorialScene,
}

/// <summary>
/// Items run 1 to 15 and share some names with UIScreen, but the values match only sometimes:
/// Settings and Help are 3 and 4 in both, while MainMenu is 1 here and 2 there, and EarnCoins is 15
/// here and 59 there.
/// </summary>
public enum ScreenItem
{
    MainMenu = 1,
    MultiPlayerModeSelection,
    Settings,
    Help,
    MyEagles,
    EnvironmentSelection,
    LeaderBoard,
    EagleShopCategory,
    EagleShopItem,
    EagleShopItemDetail,
    LevelUpScreen,
    HostGame,
    JoinGame,
    MultiPlayerHistory,
    EarnCoins
}

/// <summary>
/// Zero-based, so an unset mode reads as TimeTrialChallenge.
/// </summary>
public enum MultiplayerMode
{
    TimeTrialChallenge,
    HighScoreChallenge
}

/// <summary>
/// Zero-based, from TimeConstraint (0) to EnvironmentConstraint (13).
/// </summary>
public enum MissionObjectiveConstraintType
{
    TimeConstraint,
    DistanceConstraint,
    GameRoundsConstraint,
    XPCountConstraint,
    AnyPreyTypeConstraint,
    PreyTypeConstraint,
    PreyCountConstraint,
    CollectibleTypeConstraint,    
    CollectibleCountConstraint,
    WithoutCatchingPrey,
    WithoutPickingCollectibles,
    FlyUnderBridgeCountConstraint,
	SpentCoinCountConstraint,
    EnvironmentConstraint
}

/// <summary>
/// Zero-based: EarnXP is 0 and FlapWings 6.
/// </summary>
public enum MissionObjectiveType
{
    EarnXP,
    CatchPrey,
    PickCollectibles,
    FlyUnderBridge,
    FlyAnywhere,
    SpendCoins,
    FlapWings
}

/// <summary>
/// This and the fuel, coin and booster enums below are zero-based, so the digit in each name is one
/// more than its value: MissilePack1 is 0.
/// </summary>
public enum MissilePackType
{
    MissilePack1,
    MissilePack2,
    MissilePack3,
    MissilePack4
}

public enum JetFuelPackType
{
    JetFuelPack1,
    JetFuelPack2,
    JetFuelPack3,
    JetFuelPack4
}

public enum CoinPackType
{
    CoinPack1,
    CoinPack2,
    CoinPack3,
    CoinPack4,
    CoinPack5
}

/// <summary>
/// CoinMagnetBoosterLevel1 is 0 and Level4 is 3, whereas EagleLevel.Level1 is 1, so the two level
/// enums differ by one.
/// </summary>
public enum CoinMagnetBoosterType
{
    CoinMagnetBoosterLevel1,
    CoinMagnetBoosterLevel2,
    CoinMagnetBoosterLevel3,
    CoinMagnetBoosterLevel4
}

/// <summary>
/// Categories run 0 to 6 in the same order as the shop item screens in UIScreen, so category c
/// matches screen 50 + c: Helmets (0) gives EagleShopHelmetItem (50), and Items (6) gives
/// EagleShopMiscellaneousItem (56).
/// </summary>
public enum EagleShopCategory
{
    Helmets,
    Armors,
    Jetpacks,
    MissileLaunchers,
    ExoWings,
    CoinPacks,
    Items
}

public enum EagleShopScreenDismissedContext
{
    Back,
    Close
}

/// <summary>
/// Eagles number 1 to 5; 0 names none.
/// </summary>
public enum EagleType
{
    BaldEagle = 1,
    HarpyEagle,
    EuropeWhiteTailedEagle,
    CrownedEagle,
    AsianStellersEagle
}

public enum EagleLevel
{
    Level1 = 1,
    Level2,
    Level3,
    Level4
}

/// <summary>
/// Level01 is 1 and Level20 is 20, so an int cast gives the level number directly.
/// </summary>
public enum DifficultyLevel
{
    Level01 = 1,
    Level02,
    Level03,
    Level04,
    Level05,
    Level06,
    Level07,
    Level08,
    Level09,
    Level10,
    Level11,
    Level12,
    Level13,
    Level14,
    Level15,
    Level16,
    Level17,
    Level18,
    Level19,
    Level20
}

public enum GameEnvironment
{
    DownTown = 1,
    Beach,
    Park,
    TrainStation
}

// Stored as int in the saved profiles: the values must not change.
public enum EagleAttachmentType
{
    /// <summary>
    /// Body armour fills 1 to 20 as four materials of five grades: Leather 1 to 5, Metal 6 to 10,
    /// CarbonFiber 11 to 15, Diamond 16 to 20, so grade g of material m (0 to 3) is 5m + g.
    /// </summary>
    BodyArmorLeather1 = 1,
    BodyArmorLeather2,
    BodyArmorLeather3,
    BodyArmorLeather4,
    BodyArmorLeather5,
    BodyArmorMetal1,
    BodyArmorMetal2,
    BodyArmorMetal3,
    BodyArmorMetal4,
    BodyArmorMetal5,
    BodyArmorCarbonFiber1,
    BodyArmorCarbonFiber2,
    BodyArmorCarbonFiber3,
    BodyArmorCarbonFiber4,
    BodyArmorCarbonFiber5,
    BodyArmorDiamond1,
    BodyArmorDiamond2,
    BodyArmorDiamond3,
    BodyArmorDiamond4,
    BodyArmorDiamond5,
    /// <summary>
    /// ExoWings fills only three slots, 21 to 23, so helmets start at 24 instead of 26 and follow
    /// 24 + 5m + g - 1, e.g. HelmetMetal1 is 29.
    /// </summary>
    ExoWingsLevel1,
    ExoWingsLevel2,
    ExoWingsInsane,
    HelmetLeather1,
    HelmetLeather2,
    HelmetLeather3,
    HelmetLeather4,
    HelmetLeather5,
    HelmetMetal1,
    HelmetMetal2,
    HelmetMetal3,
    HelmetMetal4,
    HelmetMetal5,
    HelmetCarbonFiber1,
    HelmetCarbonFiber2,
    HelmetCarbonFiber3,
    HelmetCarbonFiber4,
    HelmetCarbonFiber5,
    HelmetDiamond1,
    HelmetDiamond2,
    HelmetDiamond3,
    HelmetDiamond4,
    HelmetDiamond5,
    /// <summary>
    /// Jetpacks take 44 to 63 as four levels of five styles, with Insane as the fourth level:
    /// JetpackLevel2Style3 is 44 + 5*1 + 2 = 51.
    /// </summary>
    JetpackLevel1Style1,
    JetpackLevel1Style2,
    JetpackLevel1Style3,
    JetpackLevel1Style4,
    JetpackLevel1Style5,
    JetpackLevel2Style1,
    JetpackLevel2Style2,
    JetpackLevel2Style3,
    JetpackLevel2Style4,
    JetpackLevel2Style5,
    JetpackLevel3Style1,
    JetpackLevel3Style2,
    JetpackLevel3Style3,
    JetpackLevel3Style4,
    JetpackLevel3Style5,
    JetpackInsaneStyle1,
    JetpackInsaneStyle2,
    JetpackInsaneStyle3,
    JetpackInsaneStyle4,
    JetpackInsaneStyle5,
    /// <summary>
    /// The launchers close the list at 64 to 67, so only entries added after MissileLauncherInsane
    /// keep every existing number intact.
    /// </summary>
    MissileLauncherLevel1,
    MissileLauncherLevel2,
    MissileLauncherLevel3,
    MissileLauncherInsane
}

/// <summary>
/// Zero-based, Coin 0 to Missile 4; LevelObjectType also has a Coin member, but at 59, so values do
/// not carry across the two enums.
/// </summary>
public enum CollectibleType
{
    Coin,
    CoinMagnet,
    Diamond,
    JetpackFuel,
    Missile
}

/// <summary>
/// Zero-based: an unset mode reads as SinglePlayer, and Tutorial is 2.
/// </summary>
public enum GamePlayMode
{
    SinglePlayer,
    MultiPlayer,
    Tutorial
}

// The tutorial advances by value (+1): the five play steps, the HUD screens, then FinishTutorial, which ends it.
public enum GameTutorialState
{
    /// <summary>
    /// NavigateTutorial is 0, so a default state begins at the first step; FinishTutorial is 13.
    /// </summary>
    NavigateTutorial,
    FlapWingsTutorial,
    JetpackTutorial,
    FireMissileTutorial,
    PickPreyTutorial,
    CoinTutorial,
    JetpackIntroduction,
    LevelTutorial,
    LifeTutorial,
    MissileTutorial,
    PauseTutorial,
    ScoreTutorial,
    SpeedTutorial,
    FinishTutorial
}

/// <summary>
/// Low 1 to High 3, so qualities compare in order by value, and 0 names none.
/// </summary>
public enum GameVFXQuality
{
    Low = 1,
    Medium,
    High
}

public enum GameControlMode
{
    Tilt = 1,
    Touch
}

public enum GameCameraView
{
    /// <summary>
    /// Closeup (1) is the only member, so the default value 0 falls outside the named views.
    /// </summary>
    Closeup = 1
}

/// <summary>
/// Zero-based: Right 0, Left 1, Bottom 2.
/// </summary>
public enum LimitingSide
{
    Right,
    Left,
    Bottom
}

public enum LevelObjectType
{
    /// <summary>
    /// Values are implicit from 0 and follow declaration order across every group: Road is 7 and
    /// BeachRoadCrack_01 is 8. An entry inserted anywhere renumbers all entries after it.
    /// </summary>
    LeftSideBendRoad_03,
    LftSideGround_01,
    LftSideGround_02,
    RgtBendRoad_01,
    RgtBendRoad_02,
    RgtSideGround_01,
    RgtSideGround_02,
    Road,

    //beach environment
    BeachRoadCrack_01,
    BeachRoadCrack_02,
    BendRoadCrack01,
    BendRoadCrack_02,
    BigRock,
    PalmTree,
    SandMesh,
    Sea,
    SeaFlooded,
    Ship_01,
    Ship_02,
    SidePillars,
    Wave,
    smallRock,

    //park environment
    Bench_1,
    Bench_2,
    Bench_3,
    Bench_4,
    Bench_5,
    Bin_01,
    Bin_02,
    Boards,
    DirectionBoard,
    SignBoard,
    StopBoard,
    Bridge_02,
    Bridge_03,
    Bridge_05,
    Broken_Bridge01,
    Broken_Bridge02,
    OldWoodenBridge,
    Water_Wall,

    //city environment
    Building_01,
    /// <summary>
    /// With Building_01 at 40, the twelve buildings run 40 to 51, so Building_n is 39 + n.
    /// </summary>
    Building_02,
    Building_03,
    Building_04,
    Building_05,
    Building_06,
    Building_07,
    Building_08,
    Building_09,
    Building_10,
    Building_11,
    Building_12,
    Car,
    LoadTruck,
    Loadvan,
    OpenTruck,
    PoliceCab,
    Taxi,

    BlueDiamond,
    Coin,
    EnergyJuice,
    FuelCan,
    Magnet,
    MissilePack,
    WhiteDiamond,
    Bridge04Broken01,
    Bridge04Broken02,
    BridgeBroken01,
    BridgeBroken02,
    Building_Adamaged,
    Building_Bdamaged,
    Building_Cdamaged,
    Building_Ddamaged,
    Building_Edamaged,
    Building_Fdamaged,
    Cranes,
    DwTwTunnel,
    FireHydrant,
    MailBox,
    Wall1,

    BabyCrocodile,
    BabyDeer,
    BabyGoat,
    BabyTurtle,
    Badger,
    Bat,
    BigCat,
    BigTurtle,
    Chimpa,
    Crab,
    CrowCW,
    CrowOW,
    Duck,
    Duckling,
    Fish,
    Flamingo,
    Fox,
    Goat,
    Goose,
    GroundHog,
    HawkCW,
    HawkOW,
    Iguana,
    LargeDog,
    MediumDog,
    MediumShark,
    PigeonCW,
    PigeonOW,
    Rabbit,
    Raccoon,
    Rat,
    SeagullCW,
    SeagullOW,
    Skunk,
    SmallCat,
    SmallCow,
    SmallCrocodile,
    SmallDog,
    SmallMonkey,
    SmallShark,
    Snake,
    Squirrel,
    VultureCW,
    VultureOW,

    //Forest environment
    Crack,
    Crack02,
    DTRgtBendRoad01,
    DTRgtBendRoad02,
    Road_Jn,
    Road_Jn02,
    Road_Jn03,
    Road_Jn04,
    Road_Turns,
    SideGround,

    //Park-environment2
    IceCreamCart_1,
    IceCreamCart_2,
    LightPole_01,
    LightPole_02,
    LightPole_03,
    LightPole_04,
    BendGroundPath,
    BendGroundSide,
    Fence,
    FountainGroundPath,
    GrdPathPond,
    GrdPathRiver,
    GrdStraightPath,
    GrdStraightPathSide,
    GroundCornerSide,
    GroundJuPath,
    GroundMesh,
    GroundMeshShad,
    Path_Damage,
    Rocks,
    Shadow,
    TGroundPath,
    sideGrdPathPond,
    
    sideGrdRiverPath,
    //Park_Environment3
    Bush,
    Enterence,
    FenceWood,
    Fountain,
    Gate,
    GolfCart,
    House,
    Ivy,
    LightPole,
    Old_Building,
    ParkBigRock,
    Park_House,
    Ride,
    Shelter,
    Shelters,
    Slider,
    TreeTrunk,
    /// <summary>
    /// Wall here and wall in the later subway group are distinct members, because C# names are
    /// case-sensitive, as are stall and Stall02.
    /// </summary>
    Wall,
    Water,

    skydiver,

    PetrolStation_01,
    PetrolStation_02,
    PetrolStation_03,
    PetrolStation_04,
    PetrolStation_05,
    PhoneBooth_01,
    PhoneBooth_02,
    Pipe1,
    Pipe2,
    pipe3,
    stand,
    Stall02,
    Stall03,
    stall,
    stall01,
    statue_1,
    statue_2,
    statue_3,

    DamagedGrill,
    Damaged_Piller,
    GroundTrack,
    OilTank,
    Piller,
    Pipe72,
    Pipe73,
    PipeCnt,
    RailWayFence,
    SWSideGroundOpen,
    SideGroundMerge,
    Staircase,
    Station02,
    SubWayCrack01,
    SubWayCrack02,
    SwCrack,
    SwSt02Ground,
    Track1,
    Track2,
    Train,
    TunnelFront,
    TunnelStation1,
    TunnelStation2,
    VendingMachine,
    //SubwayEnv4
    stand45,
    /// <summary>
    /// Differs from Wall only by case, so a case-insensitive name match cannot tell the two apart.
    /// </summary>
    wall,
    Broken_Electricity_cable,
    Crack03,
    Crack04,
    Electricity_Post,
    GoodsBogie01,
    GoodsBogie02,
    PlatFmSignBrd,
    PlatFormHouse,
    PlatFormHouseCrk,
    PlatFormStation04,
    PlatFormStationCrk04,
    RoofAngle,
    S4Crack01,
    S4Crack02,
    SWBridge01,
    SWBridge02,
    SideWall,
    St04Piller,
    St04Piller01,
    St04Piller02,
    Station03,
    StationRoof,
    TunnelSingle,
    //SubwayEnv5
    BendBrkTrackA,
    BendFence,
    BendTrackA,
    BendTrackB,
    BigTunnel,
    ContainerBlue,
    ContainerGreen,
    ContainerRed,
    ElectricityCable,
    GroundTrackBlend,
    NumBoard,
    OpenContTruck,
    OpenGoodsBogie,
    PlatFormSign01,
    PlatFormSign02,
    SideGroundBend,
    Stopper,
    TrainSignal,
    TunnelBend,

    //TutorialSceneenv
    Broken_ClockTower01,
    Broken_ClockTower02,
    ClockTower,
    Tower,
    Broken_Signal,
    Signal_01,
    Signal_02,
    Signal_03,
    Signal_04,
    TreeSprite,
    /// <summary>
    /// The Tree_n members are listed in text order, so their values do not rise with n: Tree_2
    /// comes after Tree_18.
    /// </summary>
    Tree_1,
    Tree_10,
    Tree_11,
    Tree_12,
    Tree_14,
    Tree_15,
    Tree_16,
    Tree_17,
    Tree_18,
    Tree_2,
    Tree_3,
    Tree_4,
    Tree_5,
    Tree_6,
    Tree_7,
    Tree_8,
    Tree_9
}

/// <summary>
/// Score and distance travel as strings, so the sending side formats them and the receiving side
/// has to parse them.
/// </summary>
public struct PlayerScoreMessage
{	
	public string PlayerId;
	public string PlayerScore;
	public string DistanceCovered;
}

/// <summary>
/// The action is a single byte, which gives at most 256 distinct codes.
/// </summary>
public struct SendMoveMessage
{
    public string PlayerId;
    public byte StrongManAction;
}

public struct ReadyToPlayMessage
{
	public string PlayerId;
}

/// <summary>
/// IsHost defaults to false, so a message built without setting it reports a non-host.
/// </summary>
public struct ReadyToInitiateMessage
{
	public string PlayerId;
	public bool IsHost;
}

/// <summary>
/// Each setting travels as a byte. When these fields carry the EagleType, DifficultyLevel and
/// GameEnvironment values, which top out at 5, 20 and 4, the values fit and cast back unchanged.
/// </summary>
public struct InitPlayerDataMessage
{
	public string PlayerId;
	public byte EagleType;
	public byte DifficultyLevel;
	public byte GameEnvironment;
	public byte GameMode;
}

/// <summary>
/// Carries only a one-byte code, so at most 256 commands can be told apart.
/// </summary>
public struct CommandMessage
{
	public byte CommandCode;
}
