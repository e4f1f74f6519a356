// Stand-in for the Java class com.zalvavo.insaneeagles.MissionDataAccessHelper of the game's Android plug-in.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    /// <summary>
    /// One row per (eagleType, missionId): an eagle's current missions (isComplete 0) and its completed ones (isComplete 1).
    /// </summary>
    public class MissionDataAccessHelper
    {
        private const string kFileName = "IEMissionsStatusDataJson.json";

        public string getMissionStatus(int eagleType)
        {
            return AndroidData.ToJson(Rows(eagleType, false, row => row.DeepClone()));
        }

        public string getCompletedMissionIds(int eagleType)
        {
            return AndroidData.ToJson(Rows(eagleType, true, row => JsonValue.Create(AndroidData.Int(row, "missionId"))));
        }

        public void addCompletedMissionIds(string jsonIntArray, int eagleType)
        {
            JsonArray rows = new JsonArray();
            foreach (JsonNode missionId in JsonNode.Parse(jsonIntArray).AsArray())
            {
                rows.Add(new JsonObject { ["eagleType"] = eagleType, ["missionId"] = (int)missionId, ["isComplete"] = 1 });
            }
            Save(rows);
        }

        /// <summary>Clears the eagle's completed history; its current missions stay.</summary>
        public void deleteMissions(int eagleType)
        {
            AndroidData.ChangeArray(kFileName, rows => rows.RemoveAll(r => AndroidData.Int(r, "eagleType") == eagleType && AndroidData.Int(r, "isComplete") == 1));
        }

        public void addMissions(string json)
        {
            Save(JsonNode.Parse(json).AsArray());
        }

        public void updateMissionStatus(string json)
        {
            Save(JsonNode.Parse(json).AsArray());
        }

        // The eagle's complete (or current) rows, each as select makes it.
        private static JsonArray Rows(int eagleType, bool complete, Func<JsonNode, JsonNode> select)
        {
            return new JsonArray(AndroidData.ReadArray(kFileName)
                .Where(r => AndroidData.Int(r, "eagleType") == eagleType && (AndroidData.Int(r, "isComplete") == 1) == complete)
                .Select(select).ToArray());
        }

        // Upserts each row by (eagleType, missionId).
        private static void Save(JsonArray newRows)
        {
            AndroidData.ChangeArray(kFileName, rows =>
            {
                foreach (JsonNode row in newRows)
                {
                    AndroidData.Upsert(rows, row.DeepClone(), r => AndroidData.Int(r, "eagleType") == AndroidData.Int(row, "eagleType")
                        && AndroidData.Int(r, "missionId") == AndroidData.Int(row, "missionId"));
                }
            });
        }
    }
}
