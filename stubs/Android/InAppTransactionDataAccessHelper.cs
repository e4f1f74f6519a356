// Stand-in for the Java class com.zalvavo.insaneeagles.InAppTransactionDataAccessHelper of the game's Android plug-in.
using System.Linq;
using System.Text.Json.Nodes;

namespace com.zalvavo.insaneeagles
{
    public class InAppTransactionDataAccessHelper
    {
        private const string kFileName = "IEInAppTransactionDataJson.json";

        public string getAllInAppTransactions()
        {
            return AndroidData.ToJson(AndroidData.ReadArray(kFileName));
        }

        /// <summary>Appends one transaction.</summary>
        public void saveInAppTransaction(string json)
        {
            AndroidData.ChangeArray(kFileName, rows => rows.Add(JsonNode.Parse(json)));
        }

        public bool transactionExistsInDb(string orderIdentifier)
        {
            return AndroidData.ReadArray(kFileName).Any(r => (string)r["orderIdentifier"] == orderIdentifier);
        }
    }
}
