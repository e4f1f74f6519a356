// Stand-in for the Java class com.zalvavo.insaneeagles.MultiPlayerDataAccessHelper of the game's Android plug-in.
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class MultiPlayerDataAccessHelper
    {
        private const string kFileName = "MultiPlayerMatches/IEMultiplayerGameResult.json";

        public string getMultiPlayerDetailsFromDb()
        {
            return AndroidData.ToJson(AndroidData.ReadArray(kFileName));
        }

        /// <summary>Appends one match result.</summary>
        public void saveMultiPlayerDetailsToDb(string json)
        {
            AndroidData.ChangeArray(kFileName, results => results.Add(JsonNode.Parse(json)));
        }
    }
}
