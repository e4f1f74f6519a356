// Stand-in for the Java class com.zalvavo.insaneeagles.InAppBillingHelper of the game's Android plug-in (Google Play in-app billing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.zalvavo.insaneeagles
{
    /// <summary>
    /// The billing service answers unpaid: a purchase fails unless a test approved it (ApproveNextPurchase).
    /// Approved purchases are kept in the data folder until the game finishes (consumes) them; RestorePurchases answers those.
    /// </summary>
    public class InAppBillingHelper
    {
        private const string kGameObject = "InAppPurchaseHelper";
        private const string kPurchasesFile = "GooglePlayPurchases.json";
        private static readonly List<string> _approvedPurchases = new List<string>();
        private static bool _transactionCallbackRegistered;

        /// <summary>
        /// Only tests call this (never the player or the game): the next purchase of that product is paid.
        /// </summary>
        public static void ApproveNextPurchase(string productId)
        {
            lock (_approvedPurchases)
            {
                _approvedPurchases.Add(productId);
            }
        }

        public void registerInAppTransactionCallback()
        {
            _transactionCallbackRegistered = true;
        }

        public void purchaseInAppProductsFromStore(string productId)
        {
            bool approved;
            lock (_approvedPurchases)
            {
                approved = _approvedPurchases.Remove(productId);
            }
            JsonObject answer = new JsonObject { ["ProductIdentifier"] = productId, ["IsSuccess"] = false };
            if (approved)
            {
                AndroidData.ChangeArray(kPurchasesFile, purchases =>
                {
                    JsonObject purchase = new JsonObject
                    {
                        ["OrderIdentifier"] = "GPA." + Guid.NewGuid().ToString("N"),
                        ["ProductIdentifier"] = productId,
                        ["PurchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(),
                        ["PurchaseState"] = 0,
                        ["StartId"] = purchases.Count + 1
                    };
                    answer = (JsonObject)purchase.DeepClone();
                    answer["IsSuccess"] = true;
                    purchase["Finished"] = false;
                    purchases.Add(purchase);
                });
            }
            if (_transactionCallbackRegistered)
            {
                EngineHost.UnitySendMessage(kGameObject, "OnInAppTransactionComplete", AndroidData.ToJson(answer));
            }
        }

        /// <summary>Consumes the purchase: it is no longer restored.</summary>
        public void finishTransaction(int startId, string productId)
        {
            AndroidData.ChangeArray(kPurchasesFile, purchases =>
            {
                foreach (JsonNode purchase in purchases.Where(p => AndroidData.Int(p, "StartId") == startId && (string)p["ProductIdentifier"] == productId))
                {
                    purchase["Finished"] = true;
                }
            });
        }

        public void canMakePayments()
        {
            EngineHost.UnitySendMessage(kGameObject, "OnCanMakePaymentsComplete", "true");
        }

        public void getAllProducts()
        {
            EngineHost.UnitySendMessage(kGameObject, "OnLoadInAppProducts", AndroidData.ToJson(new JsonObject { ["IsSuccess"] = true, ["AvailableProducts"] = new JsonArray() }));
        }

        public void RestorePurchases()
        {
            JsonArray owned = new JsonArray(AndroidData.ReadArray(kPurchasesFile)
                .Where(p => !(bool)p["Finished"])
                .Select(p => (string)p["ProductIdentifier"]).Distinct()
                .Select(p => (JsonNode)p).ToArray());
            EngineHost.UnitySendMessage(kGameObject, "OnRestoredPurchases", AndroidData.ToJson(new JsonObject { ["IsSuccess"] = true, ["RestoredProducts"] = owned }));
        }
    }
}
