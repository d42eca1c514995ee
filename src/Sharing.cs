/*
 * Shares to Facebook in a single call, and to Twitter in three steps: request token, PIN exchange,
 * then post. Each result is passed to every registered callback. The request token lives in a
 * field between TwitterGetRequestToken and TwitterGetAccessToken, so the PIN step needs a
 * successful first step on the same instance. The access token and name go to PlayerPrefs, so
 * posting still works in later runs.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Shares to Facebook and Twitter and hands each result to the registered callbacks.
/// </summary>
public class Sharing : MonoBehaviour
{
    private const string TWITTER_NAME_KEY = "TwitterUserName";
    private const string TWITTER_TOKEN_KEY = "TwitterToken";

    public string twitterConsumerKey;
    public string twitterConsumerSecret;

    private List<FacebookDelegate<IShareResult>> fbCallbacks = new List<FacebookDelegate<IShareResult>>();
    private List<Twitter.PostTweetCallback> twitterCallbacks = new List<Twitter.PostTweetCallback>();
    private Twitter.RequestTokenResponse requestToken;

    /// <summary>
    /// The signed-in player's Twitter name; empty until then.
    /// </summary>
    public static string TwitterUserName
    {
        get
        {
            return PlayerPrefs.GetString(TWITTER_NAME_KEY, string.Empty);
        }
    }

    public void RegisterCallbacks(FacebookDelegate<IShareResult> fbDelegate, Twitter.PostTweetCallback twitterCallback)
    {
        // Null delegates are ignored, so either argument may be left out.
        if (fbDelegate != null)
        {
            fbCallbacks.Add(fbDelegate);
        }
        if (twitterCallback != null)
        {
            twitterCallbacks.Add(twitterCallback);
        }
    }

    /// <summary>
    /// Clears every registration, no matter which caller made it.
    /// </summary>
    public void RemoveCallbacks()
    {
        fbCallbacks.Clear();
        twitterCallbacks.Clear();
    }

    public void FBShare(string message)
    {
        FB.ShareLink(null, message, string.Empty, null, delegate (IShareResult result)
        {
            // The callbacks are copied to an array first, so one that registers or removes
            // callbacks does not disturb the loop.
            foreach (FacebookDelegate<IShareResult> callback in fbCallbacks.ToArray())
            {
                callback(result);
            }
        });
    }

    public void TwitterGetRequestToken()
    {
        Twitter.API.GetRequestToken(twitterConsumerKey, twitterConsumerSecret, delegate (bool success, Twitter.RequestTokenResponse response)
        {
            if (success)
            {
                // On failure nothing is stored or opened, and any earlier request token stays.
                requestToken = response;
                // The authorization page opens in the browser, and its PIN is what
                // TwitterGetAccessToken takes.
                Application.OpenURL(Twitter.API.AuthorizeURL(response));
            }
        });
    }

    public void TwitterGetAccessToken(string pin)
    {
        Twitter.API.GetAccessToken(twitterConsumerKey, twitterConsumerSecret, requestToken, pin, delegate (bool success, Twitter.AccessTokenResponse response)
        {
            if (success)
            {
                PlayerPrefs.SetString(TWITTER_NAME_KEY, response.ScreenName);
                PlayerPrefs.SetString(TWITTER_TOKEN_KEY, response.Token);
                PlayerPrefs.Save();
            }
        });
    }

    public void TwitterPostTweet(string message)
    {
        Twitter.AccessTokenResponse accessToken = new Twitter.AccessTokenResponse();
        // Only Token and ScreenName are filled; with no saved login, both are empty strings.
        accessToken.Token = PlayerPrefs.GetString(TWITTER_TOKEN_KEY, string.Empty);
        accessToken.ScreenName = TwitterUserName;
        Twitter.API.PostTweet(message, twitterConsumerKey, twitterConsumerSecret, accessToken, delegate (bool success)
        {
            foreach (Twitter.PostTweetCallback callback in twitterCallbacks.ToArray())
            {
                callback(success);
            }
        });
    }
}
