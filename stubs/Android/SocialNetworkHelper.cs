// Stand-in for the Java class com.zalvavo.insaneeagles.SocialNetworkHelper of the game's Android plug-in (sharing):
// records each post as one JSON line in SocialNetworkPosts.jsonl in the data folder and answers as posted,
// on a later frame, to the "SocialNetworkController" object (Unity's UnitySendMessage).
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.zalvavo.insaneeagles
{
    public class SocialNetworkHelper
    {
        private const string kGameObject = "SocialNetworkController";
        private const string kFileName = "SocialNetworkPosts.jsonl";

        public void postToFacebook(string message)
        {
            Post("Facebook", message, "NotifyFacebookPostingCompleted");
        }

        public void postToTwitter(string message)
        {
            Post("Twitter", message, "NotifyTwitterPostingCompleted");
        }

        // The answer is "true" once the post is recorded, "false" if the data folder cannot be written.
        private static void Post(string network, string message, string callbackMethod)
        {
            bool posted = true;
            try
            {
                JsonObject post = new JsonObject { ["network"] = network, ["message"] = message, ["postedAt"] = DateTime.UtcNow.ToString("o") };
                File.AppendAllText(Path.Combine(AndroidData.Folder, kFileName), AndroidData.ToJson(post) + Environment.NewLine);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                posted = false;
            }
            EngineHost.UnitySendMessage(kGameObject, callbackMethod, posted ? "true" : "false");
        }
    }
}
