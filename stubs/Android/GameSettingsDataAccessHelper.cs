// Stand-in for the Java class com.zalvavo.insaneeagles.GameSettingsDataAccessHelper of the game's Android plug-in.
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class GameSettingsDataAccessHelper
    {
        private const string kFileName = "IEGameSettingsDataJson.json";

        public string getGameSettingsFromDb()
        {
            return AndroidData.ToJson(AndroidData.Read(kFileName, NewPlayerSettings));
        }

        public void saveGameSettingsToDb(string json)
        {
            AndroidData.Write(kFileName, JsonNode.Parse(json));
        }

        // A new install's row: GameSettingsData's defaults (VFX High, control Tilt, camera Closeup).
        private static JsonNode NewPlayerSettings()
        {
            return new JsonObject
            {
                ["vfxQuality"] = 3,
                ["controlMode"] = 1,
                ["cameraView"] = 1,
                ["sfxVolume"] = 0.8,
                ["musicVolume"] = 0.15,
                ["tiltSensitivity"] = 0.8,
                ["touchSensitivity"] = 0.8
            };
        }
    }
}
