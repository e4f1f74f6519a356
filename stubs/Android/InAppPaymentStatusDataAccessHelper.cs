// Stand-in for the Java class com.zalvavo.insaneeagles.InAppPaymentStatusDataAccessHelper of the game's Android plug-in.
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class InAppPaymentStatusDataAccessHelper
    {
        private const string kFileName = "IEInAppPaymentStatusDataJson.json";

        public string getInAppPaymentStatus()
        {
            return AndroidData.ToJson(AndroidData.ReadArray(kFileName));
        }

        /// <summary>Keeps one status row per product.</summary>
        public void saveInAppPaymentStatus(string json)
        {
            JsonNode status = JsonNode.Parse(json);
            string productId = (string)status["productIdentifier"];
            AndroidData.ChangeArray(kFileName, rows => AndroidData.Upsert(rows, status, r => (string)r["productIdentifier"] == productId));
        }
    }
}
