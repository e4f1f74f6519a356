// Stand-in for the Java class com.zalvavo.insaneeagles.GameStateDataAccessHelper of the game's Android plug-in.
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class GameStateDataAccessHelper
    {
        private const string kFileName = "IEGameStateDataJson.json";

        public string getGameStateFromDb()
        {
            return AndroidData.ToJson(AndroidData.Read(kFileName, NewPlayerState));
        }

        public void saveGameStateToDb(string json)
        {
            AndroidData.Write(kFileName, JsonNode.Parse(json));
        }

        // A new install's row: tutorial not done, swipe hint not shown, DownTown, BaldEagle, no scores.
        private static JsonNode NewPlayerState()
        {
            return new JsonObject
            {
                ["isTutorialCompleted"] = 0,
                ["isMainMenuSwipeDisplayed"] = 0,
                ["environment"] = 1,
                ["currentEagleProfileType"] = 1,
                ["multiplayerScore"] = "0",
                ["leaderBoardScore"] = "0",
                ["lastSyncedScore"] = "0"
            };
        }
    }
}
