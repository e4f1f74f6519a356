// Stand-in for the Java class com.zalvavo.insaneeagles.OnlineGameManager of the game's Android plug-in (Google Play Games).
//
// Sign-in: the local player is named by the setting INSANE_EAGLES_PLAYER (default: the user name); the id is
// "player." + the name with every character other than a letter or digit made '_'. The leaderboard (best score per
// player) is kept in the data folder.
//
// Real-time play is relayed over TCP on 127.0.0.1 only (port: setting INSANE_EAGLES_PORT, default 47800) between two players.
// Line protocol: UTF-8 text, one message per line ending in "\n".
//   hostOnlineGame(group) listens on the port; searchForOnlineGame(group) tries to connect to it every half second
//   until it connects or disconnectLocalUser is called.
//   1. Once connected, each side first sends one hello line:   HELLO <group> <playerId> <playerName>
//      (group: the int given to hostOnlineGame/searchForOnlineGame; the name is the rest of the line).
//      If the groups differ, the ids are the same or the first line is no hello (within 5 s), each side closes the
//      connection (the host listens on, the searcher tries again). Else the host stops listening; it gets
//      NotifyGameCenterHostGameSuccess and the searcher NotifyGameCenterJoinGameSuccess, each with
//      {"ConnectedPlayersData":[<local player>,<remote player>]} ({"PlayerId":..,"PlayerName":..} each).
//   2. Every later line is a message of sendDataToPlayers, sent unchanged; the other side gets NotifyGameCenterDataReceived(line).
//   3. Closing the connection is leaving (disconnectLocalUser, or a new host/search): the other side gets
//      NotifyGameCenterPlayerDisconnected(<id of the player who left>).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

namespace com.zalvavo.insaneeagles
{
    public class OnlineGameManager
    {
        private const string kGameObject = "OnlineGameManager";
        private const string kLeaderboardFile = "GooglePlayLeaderboard.json";
        private static readonly object _lock = new object();
        private static bool _callbacksRegistered;
        private static int _session;            // each host, search or disconnect starts a new one; threads of older ones end silently
        private static TcpListener _listener;
        private static TcpClient _connection;
        private static StreamWriter _writer;

        public void registerGooglePlayCallbacks()
        {
            _callbacksRegistered = true;
        }

        public void authenticateLocalUser()
        {
            string name = PlayerName();
            Send("NotifyGameCenterAuthenticationChanged", AndroidData.ToJson(new JsonObject
            {
                ["IsAuthenticated"] = true,
                ["PlayerAlias"] = name,
                ["LocalPlayerData"] = new JsonArray(Player(PlayerId(name), name))
            }));
        }

        #region Leaderboard
        /// <summary>Keeps the local player's best score.</summary>
        public void reportScore(long score)
        {
            string playerId = PlayerId(PlayerName());
            AndroidData.ChangeArray(kLeaderboardFile, rows =>
            {
                JsonNode row = rows.FirstOrDefault(r => (string)r["playerId"] == playerId);
                if (row == null)
                {
                    rows.Add(new JsonObject { ["playerId"] = playerId, ["score"] = score.ToString() });
                }
                else if (long.Parse((string)row["score"]) < score)
                {
                    row["score"] = score.ToString();
                }
            });
            Send("NotifyLeaderBoardUpdatedCallback", "");
        }

        public void getLeaderBoardData()
        {
            Send("NotifyLeaderboardDataRetrievedCallback", AndroidData.ToJson(RankedRows()));
        }

        public void getLeaderBoardDataForPlayer()
        {
            string playerId = PlayerId(PlayerName());
            JsonArray rows = new JsonArray(RankedRows().Where(r => (string)r["playerId"] == playerId).Select(r => r.DeepClone()).ToArray());
            Send("NotifyLeaderboardDataRetrievedForLocalPlayerCallback", AndroidData.ToJson(rows));
        }

        private static JsonArray RankedRows()
        {
            JsonNode[] rows = AndroidData.ReadArray(kLeaderboardFile).OrderByDescending(r => long.Parse((string)r["score"])).ToArray();
            JsonArray ranked = new JsonArray();
            for (int i = 0; i < rows.Length; i++)
            {
                ranked.Add(new JsonObject { ["playerId"] = (string)rows[i]["playerId"], ["score"] = (string)rows[i]["score"], ["rank"] = i + 1 });
            }
            return ranked;
        }
        #endregion

        #region Real-time play
        public void hostOnlineGame(int playerGroup)
        {
            int session = NewSession();
            TcpListener listener = new TcpListener(IPAddress.Loopback, Port());
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Debug.Log("OnlineGameManager: cannot host on port " + Port() + ": " + e.Message);
                Send("NotifyGameCenterHostGameFailed", "");
                return;
            }
            lock (_lock)
            {
                _listener = listener;
            }
            RunInBackground(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return; // the listener was stopped
                    }
                    if (Meet(session, client, playerGroup, "NotifyGameCenterHostGameSuccess"))
                    {
                        return;
                    }
                }
            });
        }

        public void searchForOnlineGame(int playerGroup)
        {
            int session = NewSession();
            int port = Port();
            RunInBackground(() =>
            {
                while (IsCurrent(session))
                {
                    TcpClient client = new TcpClient();
                    try
                    {
                        client.Connect(IPAddress.Loopback, port);
                    }
                    catch (SocketException)
                    {
                        client.Close();
                        Thread.Sleep(500);
                        continue;
                    }
                    if (Meet(session, client, playerGroup, "NotifyGameCenterJoinGameSuccess"))
                    {
                        return;
                    }
                    Thread.Sleep(500);
                }
            });
        }

        public void sendDataToPlayers(string json)
        {
            lock (_lock)
            {
                try
                {
                    _writer?.WriteLine(json);
                }
                catch (Exception)
                {
                    // the connection closed; the reading thread reports it
                }
            }
        }

        public void disconnectLocalUser()
        {
            NewSession();
        }

        // Exchanges hellos on a new connection. If the players match, it becomes the session's connection: its lines are
        // passed to the game until it closes (returns true). Else it is closed (returns false).
        private static bool Meet(int session, TcpClient client, int playerGroup, string successMethod)
        {
            string name = PlayerName();
            string playerId = PlayerId(name);
            StreamReader reader;
            StreamWriter writer;
            string[] hello;
            try
            {
                NetworkStream stream = client.GetStream();
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                reader = new StreamReader(stream, Encoding.UTF8);
                writer.WriteLine("HELLO " + playerGroup + " " + playerId + " " + name);
                client.ReceiveTimeout = 5000;
                hello = reader.ReadLine()?.Split(' ', 4);
                client.ReceiveTimeout = 0;
            }
            catch (Exception)
            {
                hello = null; // closed or silent
                writer = null;
                reader = null;
            }
            lock (_lock)
            {
                if (hello == null || hello.Length < 4 || hello[0] != "HELLO" || hello[1] != playerGroup.ToString() || hello[2] == playerId || session != _session)
                {
                    client.Close();
                    return false;
                }
                _listener?.Stop();
                _listener = null;
                _connection = client;
                _writer = writer;
            }
            Send(successMethod, AndroidData.ToJson(new JsonObject
            {
                ["ConnectedPlayersData"] = new JsonArray(Player(playerId, name), Player(hello[2], hello[3]))
            }));
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null && IsCurrent(session))
                {
                    Send("NotifyGameCenterDataReceived", line);
                }
            }
            catch (Exception)
            {
                // the connection closed
            }
            lock (_lock)
            {
                if (session != _session)
                {
                    return true; // this side left
                }
                _connection = null;
                _writer = null;
                client.Close();
            }
            Send("NotifyGameCenterPlayerDisconnected", hello[2]);
            return true;
        }

        // Ends the current session: stops listening and closes the connection.
        private static int NewSession()
        {
            lock (_lock)
            {
                _listener?.Stop();
                _listener = null;
                _connection?.Close();
                _connection = null;
                _writer = null;
                return ++_session;
            }
        }

        private static bool IsCurrent(int session)
        {
            lock (_lock)
            {
                return session == _session;
            }
        }

        private static void RunInBackground(ThreadStart work)
        {
            new Thread(work) { IsBackground = true, Name = "Play Games relay" }.Start();
        }
        #endregion

        private static void Send(string methodName, string argument)
        {
            if (_callbacksRegistered)
            {
                EngineHost.UnitySendMessage(kGameObject, methodName, argument);
            }
        }

        private static string PlayerName()
        {
            string name = Environment.GetEnvironmentVariable("INSANE_EAGLES_PLAYER");
            return string.IsNullOrEmpty(name) ? Environment.UserName : name;
        }

        private static string PlayerId(string name)
        {
            return "player." + new string(name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
        }

        private static JsonObject Player(string playerId, string name)
        {
            return new JsonObject { ["PlayerId"] = playerId, ["PlayerName"] = name };
        }

        private static int Port()
        {
            int port;
            return int.TryParse(Environment.GetEnvironmentVariable("INSANE_EAGLES_PORT"), out port) ? port : 47800;
        }
    }
}
