// Stand-ins for the Facebook SDK (Facebook.Unity), the Twitter plug-in (namespace Twitter) and
// Android local notifications: they print what would be shared, posted or scheduled and answer
// from their input; an empty tweet or PIN fails.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public static class FB
    {
        class ShareResult : IShareResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
        }

        /// <summary>The player confirms the share dialog, so the share succeeds.</summary>
        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("[Facebook] shared: " + contentTitle);
            if (callback != null) callback(new ShareResult());
        }
    }
}

namespace Twitter
{
    public delegate void PostTweetCallback(bool success);

    public class RequestTokenResponse
    {
        public string Token;
    }

    public class AccessTokenResponse
    {
        public string Token;
        public string ScreenName;
    }

    public static class API
    {
        public static void GetRequestToken(string consumerKey, string consumerSecret, Action<bool, RequestTokenResponse> callback)
        {
            var response = new RequestTokenResponse { Token = Guid.NewGuid().ToString("N") };
            Debug.Log("[Twitter] request token " + response.Token);
            callback(true, response);
        }

        public static string AuthorizeURL(RequestTokenResponse requestToken)
        {
            return "https://twitter.invalid/oauth/authorize?oauth_token=" + requestToken.Token;
        }

        /// <summary>The PIN stands for the player's sign-in; the name answered is made from it.</summary>
        public static void GetAccessToken(string consumerKey, string consumerSecret, RequestTokenResponse requestToken, string pin, Action<bool, AccessTokenResponse> callback)
        {
            bool ok = requestToken != null && !string.IsNullOrEmpty(pin);
            Debug.Log(ok ? "[Twitter] signed in with PIN " + pin : "[Twitter] sign-in failed");
            callback(ok, ok ? new AccessTokenResponse { Token = requestToken.Token + pin, ScreenName = "player" + pin } : null);
        }

        public static void PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse accessToken, PostTweetCallback callback)
        {
            bool ok = accessToken != null && !string.IsNullOrEmpty(accessToken.Token) && !string.IsNullOrEmpty(text);
            Debug.Log(ok ? "[Twitter] @" + accessToken.ScreenName + " tweeted: " + text : "[Twitter] tweet failed");
            callback(ok);
        }
    }
}

public static class LocalNotification
{
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        Debug.Log(string.Format("[LocalNotification] #{0} in {1}: {2} - {3}", id, delay, title, message));
    }
}
