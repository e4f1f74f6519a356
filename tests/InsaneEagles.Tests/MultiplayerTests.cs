// A multiplayer challenge against the test itself, which is the other player at the far end of the
// Play Games stand-in's relay (stubs/Android/OnlineGameManager.cs): host, join, play a match, game over, history.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using InsaneEaglesPlayer;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class MultiplayerTests
    {
        // The game hosts a time trial, the rival joins; the host sees it, and Play sends LoadGame and loads the game.
        [Fact]
        public void HostedChallengeShowsTheOpponentAndPlayLoadsTheGame()
        {
            // A default session starts the game at its menu.
            using (GameSession game = new GameSession())
            using (RelayPeer rival = HostWithRival(game, "TimeTrial"))
            {
                // The rival's player message gives difficulty level 3.
                Assert.Equal("3", game.Shown("HostGameController", "Player2LevelLabel"));
                // The rival announces itself in the Level1 group, so that level's fee applies.
                Assert.Equal(EagleLevelDataHelper.GetItemData(EagleLevel.Level1).MultiplayerEntryFee.ToString(), game.Shown("HostGameController", "EntryFeeLabel"));

                game.Tap("HostGameController.PlayButtonSelected");

                // LoadGame reaches the rival before the host loads its own scene.
                Assert.Equal(CommandCodes.LoadGame, rival.Receive<CommandMessage>(MessageTypes.Command).CommandCode);
                Assert.True(game.RunUntil(() => game.Scene == "GameScene", 10f));
                // On loading, the game announces itself ready under the local player's id.
                Assert.Equal(Local().PlayerId, rival.Receive<ReadyToPlayMessage>(MessageTypes.ReadyToPlay).PlayerId);
            }
        }

        // Hosting fails when another program holds the port: the alert says so and the wait screen gives way to the host screen.
        [Fact]
        public void FailedHostingLeavesTheWaitScreen()
        {
            using (GameSession game = new GameSession())
            {
                // Holding the session's port on loopback is what makes hosting fail.
                TcpListener other = new TcpListener(IPAddress.Loopback, game.Port);
                other.Start();
                try
                {
                    Host(game, "TimeTrial");

                    Assert.Contains("Error Hosting the game. Please try again.", game.Labels());
                    Assert.False(game.Find<HostGameController>().WaitScreenGameObject.activeSelf);
                    Assert.True(game.Find<HostGameController>().HostScreenGameObject.activeSelf);
                }
                finally
                {
                    // Frees the port for the session's later use.
                    other.Stop();
                }
            }
        }

        // The menu's search finds the rival's hosted game, shows the challenge; Accept loads the game with the host's mode and environment.
        [Fact]
        public void AcceptedChallengeLoadsTheGameWithTheHostsModeAndEnvironment()
        {
            using (GameSession game = new GameSession())
            using (RelayPeer rival = Challenge(game))
            {

                game.Tap("JoinGameController.AcceptButtonSelected");
                InitPlayerDataMessage accepted = rival.Receive<InitPlayerDataMessage>(MessageTypes.InitPlayerData);
                // Accepting echoes the host's environment back to it.
                Assert.Equal((byte)GameEnvironment.Beach, accepted.GameEnvironment);
                // As host, the rival tells the game to load.
                rival.Send(MessageTypes.Command, new CommandMessage { CommandCode = CommandCodes.LoadGame });

                Assert.True(RelayPeer.Until(() => game.Scene == "GameScene", 10f));
                GameState state = AppController.GetSharedInstance().GameState;
                Assert.Equal(GamePlayMode.MultiPlayer, state.GamePlayMode);
                Assert.Equal(MultiplayerMode.HighScoreChallenge, state.MultiplayerMode);
                Assert.Equal(GameEnvironment.Beach, state.Environment);
            }
        }

        // A challenge during a single-player run: the game scene's own search finds the rival's hosted game and the run
        // pauses under it; Accept and the host's LoadGame reload the game scene as the match.
        [Fact]
        public void ChallengeDuringARunPausesItAndAcceptReloadsTheSceneAsTheMatch()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                SinglePlayer.Fly(game);
                Assert.True(game.Find<LevelGridRenderer>().ShouldGridMove);
                using (RelayPeer rival = Challenge(game))
                {
                    // The grid stopping moving is the run paused under the challenge.
                    Assert.False(game.Find<LevelGridRenderer>().ShouldGridMove);
                    game.Tap("JoinGameController.AcceptButtonSelected");
                    rival.Receive<InitPlayerDataMessage>(MessageTypes.InitPlayerData);
                    rival.Send(MessageTypes.Command, new CommandMessage { CommandCode = CommandCodes.LoadGame });

                    Assert.Equal(Local().PlayerId, rival.Receive<ReadyToPlayMessage>(MessageTypes.ReadyToPlay).PlayerId);
                    Assert.Equal(GamePlayMode.MultiPlayer, AppController.GetSharedInstance().GameState.GamePlayMode);
                    Assert.Equal("GameScene", game.Scene);
                }
            }
        }

        // Both wait for each other's ready message; the time trial ends at its distance, the scores cross,
        // the game-over screen shows both, the entry fee and rewards are saved; Main Menu tells the rival and leaves; the
        // history shows the match after a restart.
        [Fact]
        public void MatchEndsWithTheScoresExchangedAndTheResultSaved()
        {
            using (GameSession game = new GameSession())
            {
                using (RelayPeer rival = InGame(game, "TimeTrial"))
                {
                    long coins = SinglePlayer.Profile.Coins;
                    int fee = EagleLevelDataHelper.GetItemData(EagleLevel.Level1).MultiplayerEntryFee;
                    // The rival's ready message has not been sent yet, so the game stays on the
                    // loading screen and no fee is charged.
                    game.Run(2f);
                    Assert.True(game.Find<GameSceneController>().GameLoadingScreenGameObject.activeSelf);   // waiting for the rival's ready message
                    Assert.Equal(coins, SinglePlayer.Profile.Coins);

                    Play(game, rival);
                    // The fee is taken when the match starts.
                    Assert.Equal(coins - fee, SinglePlayer.Profile.Coins);
                    PlayerScoreMessage mine = Finish(game, rival);
                    // The run ended at the trial's distance.
                    Assert.True(Number(mine.DistanceCovered) > 0.8f);
                    Assert.True(game.IsShowing("MultiplayerGameOverController"));

                    // A time of 100.5 s appears as 01:40:500 (1 min 40 s 500 ms). The rival covers
                    // the same 0.81 but more slowly, so the local player wins.
                    rival.Send(MessageTypes.PlayerScore, new PlayerScoreMessage { PlayerId = RelayPeer.Id, PlayerScore = "100.5", DistanceCovered = "0.81" });
                    ResultShown(game);
                    Assert.Equal(Local().PlayerName, game.Shown("MultiplayerGameOverController", "Player1NameLabel"));
                    Assert.Equal(RelayPeer.Name, game.Shown("MultiplayerGameOverController", "Player2NameLabel"));
                    Assert.Equal("01:40:500", game.Shown("MultiplayerGameOverController", "Player2ScoreLabelTimeTrail"));
                    GameData run = SinglePlayer.Data;
                    // The run's coins include the winner bonus checked on the next line.
                    Assert.Equal(coins - fee + run.Coins, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);
                    Assert.True(run.Coins >= EagleLevelDataHelper.GetItemData(EagleLevel.Level1).MultiplayerWinnerCoinBonus);

                    game.Tap("MultiplayerGameOverController.MainMenuButtonSelected");
                    // Leaving tells the rival with QuitGame before going back to the menu.
                    Assert.Equal(CommandCodes.QuitGame, rival.Receive<CommandMessage>(MessageTypes.Command).CommandCode);
                    Assert.True(game.RunUntil(GameScenes.MainMenuUp, 15f));
                }

                // A restart, so the history comes from saved data.
                game.Start();
                game.Tap("MainMenuController.MultiPlayerButtonSelected");
                game.Tap("MultiPlayerModeSelectionController.HistoryButtonSelected");
                Assert.Contains(RelayPeer.Name, game.Labels());
                Assert.Contains("TimeTrialChallenge", game.Labels());
            }
        }

        // Who wins (MultiplayerGameOverController): high score, the higher score (a tie is the local player's); time trial,
        // of two who reach the distance the sooner (the slower rival: MatchEndsWithTheScoresExchangedAndTheResultSaved),
        // else the one further on. The winner is shown first. A crash ends a run early.
        [Theory]
        [InlineData("HighScore", true, 1f, 0f, true)]
        [InlineData("HighScore", true, 0f, 0f, false)]
        [InlineData("TimeTrial", false, -1f, 0f, true)]
        [InlineData("TimeTrial", true, 0f, 0.05f, true)]
        public void WinnerOfAChallenge(string challenge, bool crash, float rivalMinusMine, float rivalDistanceMinusMine, bool rivalWins)
        {
            using (GameSession game = new GameSession())
            using (RelayPeer rival = InGame(game, challenge))
            {
                Play(game, rival);
                if (crash)
                {
                    Crash(game);
                }
                PlayerScoreMessage mine = Finish(game, rival);
                // A high score is an integer. A time trial score is seconds with a fraction,
                // written with the invariant culture so the decimal point is '.'.
                string score = challenge == "HighScore"
                    ? (long.Parse(mine.PlayerScore) + (long)rivalMinusMine).ToString()
                    : (Number(mine.PlayerScore) + rivalMinusMine).ToString(CultureInfo.InvariantCulture);
                string distance = (Number(mine.DistanceCovered) + rivalDistanceMinusMine).ToString(CultureInfo.InvariantCulture);
                rival.Send(MessageTypes.PlayerScore, new PlayerScoreMessage { PlayerId = RelayPeer.Id, PlayerScore = score, DistanceCovered = distance });

                ResultShown(game);
                // The winner is shown on the first name label.
                Assert.Equal(rivalWins ? RelayPeer.Name : Local().PlayerName, game.Shown("MultiplayerGameOverController", "Player1NameLabel"));
            }
        }

        // The host's Play asks for the entry fee: without the coins it is refused, and the rival is not told to load.
        [Fact]
        public void PlayIsRefusedWithoutTheEntryFee()
        {
            using (GameSession game = new GameSession(start: false))
            {
                // Coins are seeded before the game starts so that the profile loads them. 99 is
                // below the fee.
                GameSession.SeedBaldEagle(e => e.Coins = 99);
                game.Start();
                using (RelayPeer rival = HostWithRival(game, "HighScore"))
                {
                    game.Tap("HostGameController.PlayButtonSelected");

                    Assert.Contains("YOU DON'T HAVE ENOUGH COINS TO PLAY MULTIPLAYER GAME.", game.Labels());
                    // Nothing is sent within 2 s, so the rival is never told to load.
                    Assert.False(rival.Has(MessageTypes.Command, 2f));
                    Assert.Equal("MenuScene", game.Scene);
                }
            }
        }

        // The rival leaving mid-match: the game says so and its OK goes back to the main menu.
        [Fact]
        public void OpponentLeavingMidMatchReturnsToTheMenu()
        {
            using (GameSession game = new GameSession())
            {
                // Not in a using block: the rival is disposed halfway through the test.
                RelayPeer rival = InGame(game, "TimeTrial");
                Play(game, rival);
                game.Run(5f);

                // Closing the socket is the rival leaving.
                rival.Dispose();

                ScreenUp(game, () => game.Labels().Contains("Your opponent has left the game."));
                game.Tap("MessageDialogController.OkButtonSelected");
                Assert.True(game.RunUntil(GameScenes.MainMenuUp, 15f));
            }
        }

        #region Steps

        // Multiplayer, that challenge, Play (the first environment), Host.
        private static void Host(GameSession game, string challenge)
        {
            game.Tap("MainMenuController.MultiPlayerButtonSelected");
            game.Tap("MultiPlayerModeSelectionController." + challenge + "ChallengeButtonSelected");
            game.Tap("EnvironmentSelectionController.PlayButtonSelected");
            game.Tap("HostGameController.HostGameButtonSelected");
        }

        // Up to the host seeing the opponent: the game hosts that challenge in the first environment, the rival joins and accepts.
        private RelayPeer HostWithRival(GameSession game, string challenge)
        {
            Host(game, challenge);
            RelayPeer rival = RelayPeer.Join(game.Port);
            // The game speaks first, as host; the rival answers as the non-host.
            Assert.True(rival.Receive<ReadyToInitiateMessage>(MessageTypes.ReadyToInitiate).IsHost);
            rival.Send(MessageTypes.ReadyToInitiate, new ReadyToInitiateMessage { PlayerId = RelayPeer.Id, IsHost = false });
            InitPlayerDataMessage challengeData = rival.Receive<InitPlayerDataMessage>(MessageTypes.InitPlayerData);
            // The rival echoes the environment and mode the host chose.
            rival.Send(MessageTypes.InitPlayerData, RelayPeer.PlayerData((GameEnvironment)challengeData.GameEnvironment, (MultiplayerMode)challengeData.GameMode));
            Assert.True(RelayPeer.Until(() => game.Shown("HostGameController", "Player2NameLabel") == RelayPeer.Name, 5f));
            return rival;
        }

        // The rival hosts a high-score challenge on the beach; the game's search joins it and shows the challenge.
        private static RelayPeer Challenge(GameSession game)
        {
            // Listens until the game's periodic search connects.
            RelayPeer rival = RelayPeer.Host(game.Port);
            rival.Send(MessageTypes.ReadyToInitiate, new ReadyToInitiateMessage { PlayerId = RelayPeer.Id, IsHost = true });
            // The game answers as the non-host.
            Assert.False(rival.Receive<ReadyToInitiateMessage>(MessageTypes.ReadyToInitiate).IsHost);
            rival.Send(MessageTypes.InitPlayerData, RelayPeer.PlayerData(GameEnvironment.Beach, MultiplayerMode.HighScoreChallenge));
            ScreenUp(game, () => game.Labels().Contains(RelayPeer.Name + " has challenged You!"));
            return rival;
        }

        // Host, Play: both in the game scene, the game's ready message sent.
        private RelayPeer InGame(GameSession game, string challenge)
        {
            RelayPeer rival = HostWithRival(game, challenge);
            game.Tap("HostGameController.PlayButtonSelected");
            Assert.True(game.RunUntil(() => game.Scene == "GameScene", 10f));
            // The game's ready message is sent on scene load. It is taken here so the match starts
            // from a known point.
            rival.Receive<ReadyToPlayMessage>(MessageTypes.ReadyToPlay);
            return rival;
        }

        // The rival is ready too; the tilt calibration's button, then the count down: the match runs.
        private static void Play(GameSession game, RelayPeer rival)
        {
            // The game waits for this before it shows the calibration screen.
            rival.Send(MessageTypes.ReadyToPlay, new ReadyToPlayMessage { PlayerId = RelayPeer.Id });
            Assert.True(RelayPeer.Until(() => game.Find<HUDController>().CalibrateScreenGameObject.activeInHierarchy, 5f));
            game.Tap("HUDController.CalibrateButtonSelected");
            Assert.True(game.RunUntil(() => game.IsShowing("HUDController"), 5f));
        }

        // The eagle flies into the first obstacle of the level: without a helmet or armour that takes all its health.
        private static void Crash(GameSession game)
        {
            // Up to 60 s for an obstacle to appear.
            SinglePlayer.WaitFor(game, "Obstacle", 60f);
            game.Hit("Obstacle");
        }

        // The match runs to its end as the game counts it: the game waits for the rival's score and has sent its own.
        private static PlayerScoreMessage Finish(GameSession game, RelayPeer rival)
        {
            // The longest a match runs, plus a 10 s margin.
            Assert.True(game.RunUntil(() => game.IsShowing("MultiplayerGameOverController"), GameController.kMaximumTimeForHighScoreChallenge + 10f));
            // The game sends its own score at game over.
            return rival.Receive<PlayerScoreMessage>(MessageTypes.PlayerScore);
        }

        // The result screen has played its animations and saved the result (its buttons are enabled).
        private static void ResultShown(GameSession game)
        {
            Assert.True(RelayPeer.Until(() => game.Find<MultiplayerGameOverController>().MainMenuButton.isEnabled
                && game.Find<MultiplayerGameOverController>().ResultScreen.activeSelf, 10f));
        }

        // A screen comes up; its buttons answer once it has faded in.
        private static void ScreenUp(GameSession game, Func<bool> shown)
        {
            Assert.True(RelayPeer.Until(shown, 10f));
            // One second for the fade-in, after which taps register.
            game.Run(1f);
        }

        private static ConnectedPlayerData Local()
        {
            return OnlineGameManager.GetSharedInstance().LocalPlayer;
        }

        private static float Number(string text)
        {
            // Messages carry '.' decimals whatever the machine's culture.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        #endregion
    }

    /// <summary>
    /// The other player, at the far end of the relay: after the relay's hello line it speaks the game's own messages
    /// (OnlineSerializationHelper), one a line. While the test waits for a message, the game's frames run.
    /// </summary>
    internal sealed class RelayPeer : IDisposable
    {
        public const string Name = "Rival";
        public const string Id = "player." + Name;
        /// <summary>
        /// Both hello lines carry the group, and the peer checks that the relay's reply names the
        /// same one.
        /// </summary>
        private const int kGroup = (int)EagleLevel.Level1;

        private readonly TcpClient _client;
        private readonly StreamWriter _writer;
        private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        private readonly OnlineSerializationHelper _serializer = new OnlineSerializationHelper();

        private RelayPeer(TcpClient client)
        {
            _client = client;
            NetworkStream stream = client.GetStream();
            // No BOM, so the hello is the first bytes on the wire. '\n' line ends on any platform,
            // and AutoFlush sends each message at once.
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            _writer.WriteLine("HELLO " + kGroup + " " + Id + " " + Name);
            // The 5 s limit covers the hello reply only. 0 then leaves the reader thread's reads
            // without a limit.
            client.ReceiveTimeout = 5000;
            Assert.StartsWith("HELLO " + kGroup + " ", reader.ReadLine());
            client.ReceiveTimeout = 0;
            // A background thread, so it never keeps the test process alive. It stops at end of
            // stream or when the socket is closed.
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        _lines.Enqueue(line);
                    }
                }
                catch (IOException)
                {
                    // closed
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Joins the game the session hosts.</summary>
        public static RelayPeer Join(int port)
        {
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            return new RelayPeer(client);
        }

        /// <summary>Hosts: listens until the game's search connects.</summary>
        public static RelayPeer Host(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                System.Threading.Tasks.Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                // The game searches every half second, so 5 s is ample.
                Assert.True(accept.Wait(5000), "the game did not search");   // it tries every half second
                return new RelayPeer(accept.Result);
            }
            finally
            {
                // Stops listening only; the accepted connection stays open.
                listener.Stop();
            }
        }

        /// <summary>The rival's player message: a Harpy Eagle at level 3 in that challenge.</summary>
        public static InitPlayerDataMessage PlayerData(GameEnvironment environment, MultiplayerMode mode)
        {
            return new InitPlayerDataMessage { PlayerId = Id, EagleType = (byte)EagleType.HarpyEagle, DifficultyLevel = 3, GameEnvironment = (byte)environment, GameMode = (byte)mode };
        }

        public void Send(byte messageType, object message)
        {
            _writer.WriteLine(_serializer.Serialize(messageType, message));
        }

        /// <summary>The game's next message of that type (earlier ones of other types are passed by), running frames until it comes.</summary>
        public T Receive<T>(byte messageType)
        {
            object message = null;
            // The lambda stores the message it finds, so the wait and the take are one step.
            Assert.True(Until(() => (message = Next(messageType)) != null, 10f), "no message of type " + messageType);
            return (T)message;
        }

        /// <summary>A message of that type comes within that many seconds (it is taken).</summary>
        public bool Has(byte messageType, float seconds)
        {
            // The message found is taken, so a later Receive will not see it.
            return Until(() => Next(messageType) != null, seconds);
        }

        /// <summary>
        /// Runs frames until the condition holds, at most maxSeconds of game time. The relay's lines travel in real time
        /// (threads, sockets), so each frame waits a millisecond, as a frame takes its time on a device.
        /// </summary>
        public static bool Until(Func<bool> condition, float maxSeconds)
        {
            // Counts game time, not wall time.
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end)
                {
                    return false;
                }
                // Gives the reader thread and the sockets time between frames.
                Thread.Sleep(1);
                EngineHost.Step();
            }
            return true;
        }

        private object Next(byte messageType)
        {
            string line;
            // Lines of other types are dequeued and dropped, so a later Receive for their type
            // will not find them.
            while (_lines.TryDequeue(out line))
            {
                byte type;
                object message = _serializer.Deserialize(line, out type);
                if (type == messageType)
                {
                    return message;
                }
            }
            return null;
        }

        /// <summary>Leaves: closes the connection.</summary>
        public void Dispose()
        {
            // The game sees the closed connection as the rival leaving.
            _client.Close();
        }
    }
}
