using System;
using UnityEngine;

/// <summary>
/// Shares the game on Facebook and Twitter through the game's Android plug-in. The plug-in answers
/// on a later frame by sending NotifyFacebookPostingCompleted / NotifyTwitterPostingCompleted
/// ("true" when posted) to the game object of this controller.
/// </summary>
public class SocialNetworkController : MonoBehaviour
{
    private const string kAndroidSocialNetworkHelper = PersistenceManager.kAndroidNameSpace + ".SocialNetworkHelper";

    private const string kShareMessage = "I am playing Insane Eagles.";

    #region Events

    public event EventHandler<SocialNetworkingPostEventArgs> TwitterPostingSuccess;

    public event EventHandler<SocialNetworkingPostEventArgs> TwitterPostingFailed;

    protected void OnTwitterPostingSuccess(SocialNetworkingPostEventArgs eventArgs)
    {
        if ( this.TwitterPostingSuccess != null )
        {
            this.TwitterPostingSuccess ( this, eventArgs );
        }
    }

    protected void OnTwitterPostingFailed(SocialNetworkingPostEventArgs eventArgs)
    {
        if ( this.TwitterPostingFailed != null )
        {
            this.TwitterPostingFailed ( this, eventArgs );
        }
    }

    #endregion

    #region Public Methods

    public void PostToFacebook()
    {
        AndroidJavaObject socialNetworkHelper = new AndroidJavaObject(kAndroidSocialNetworkHelper);
        socialNetworkHelper.Call("postToFacebook", kShareMessage);
    }

    public void PostToTwitter()
    {
        AndroidJavaObject socialNetworkHelper = new AndroidJavaObject(kAndroidSocialNetworkHelper);
        socialNetworkHelper.Call("postToTwitter", kShareMessage);
    }

    #endregion

    #region Plug-in callbacks

    public void NotifyFacebookPostingCompleted(string isPosted)
    {
        // Nothing in the menu reacts to a Facebook post.
        // ---------------------------------------------
        Debug.Log("Facebook posting completed: " + isPosted);
    }

    public void NotifyTwitterPostingCompleted(string isPosted)
    {
        if ( string.Compare(isPosted, "true") == 0 )
        {
            OnTwitterPostingSuccess(new SocialNetworkingPostEventArgs());
        }
        else
        {
            OnTwitterPostingFailed(new SocialNetworkingPostEventArgs());
        }
    }

    #endregion
}
