// Stand-in for the Java class com.zalvavo.insaneeagles.EagleProfileDataAccessHelper of the game's Android plug-in.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class EagleProfileDataAccessHelper
    {
        private const string kFileName = "IEEagleProfileDataJson.json";

        public string getEagleProfileFromDb(int eagleType)
        {
            JsonNode profile = AndroidData.ReadArray(kFileName, NewPlayerProfiles).FirstOrDefault(p => AndroidData.Int(p, "eagleType") == eagleType);
            return profile == null ? null : AndroidData.ToJson(profile);
        }

        public void saveEagleProfileToDb(string json)
        {
            JsonNode profile = JsonNode.Parse(json);
            int eagleType = AndroidData.Int(profile, "eagleType");
            AndroidData.ChangeArray(kFileName, profiles => AndroidData.Upsert(profiles, profile, p => AndroidData.Int(p, "eagleType") == eagleType), NewPlayerProfiles);
        }

        // A new install's rows: the five eagles (EagleType 1..5) as the EagleProfile constructor makes them.
        private static JsonNode NewPlayerProfiles()
        {
            JsonArray profiles = new JsonArray();
            for (int eagleType = 1; eagleType <= 5; eagleType++)
            {
                profiles.Add(new JsonObject
                {
                    ["eagleType"] = eagleType,
                    ["eagleLevel"] = 1,
                    ["difficultyLevel"] = 1,
                    ["xP"] = "0",
                    ["coins"] = "10000",
                    ["totalSinglePlayerScore"] = "0",
                    ["bestSinglePlayerScoreInOneGame"] = 0,
                    ["energyLevel"] = 7,
                    ["inventory"] = new JsonObject
                    {
                        ["coinMultiplier"] = 0,
                        ["coinMagnetLevel2"] = 0,
                        ["coinMagnetLevel3"] = 0,
                        ["coinMagnetLevel4"] = 0,
                        ["missiles"] = 0,
                        ["energyJuice"] = 0,
                        ["jetpackFuel"] = 0,
                        ["attachments"] = ""
                    },
                    ["activeAttachments"] = "",
                    ["energyLevelLastUpdateTimestamp"] = DateTime.Now.ToString()
                });
            }
            return profiles;
        }
    }
}
