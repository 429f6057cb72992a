// Stand-in for the Facebook plug-in (Prime31), a sign-in stand-in: a login opens a session for the
// local user, its token kept in PlayerPrefs; the login and the profile request fail offline; the
// game request dialog stores a request that the graph path "me/apprequests" lists and a DELETE of
// its id removes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, DELETE }

    public class P31Error
    {
        public string message;
    }

    public class FacebookMeResult
    {
        public string id;
        public string name;
    }

    public class FacebookGameRequestContent
    {
        public string message;
        public string title;
        public string data;
    }

    public static class FacebookManager
    {
        public static Action sessionOpenedEvent;
        public static Action<P31Error> loginFailedEvent;
    }

    public static class FacebookAndroid
    {
        const string TokenKey = "FacebookAccessToken";

        /// <summary>
        /// Does nothing here; the plug-in's init starts the Facebook SDK.
        /// </summary>
        public static void init(bool printKeyHash) { }

        public static string getAccessToken() => PlayerPrefs.GetString(TokenKey);

        public static void loginWithReadPermissions(string[] permissions)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FacebookManager.loginFailedEvent?.Invoke(new P31Error { message = "No connection" });
                return;
            }
            PlayerPrefs.SetString(TokenKey, Guid.NewGuid().ToString("N"));
            FacebookManager.sessionOpenedEvent?.Invoke();
        }

        public static void logout() => PlayerPrefs.DeleteKey(TokenKey);
    }

    public class Facebook
    {
        public static Facebook instance { get; } = new Facebook();

        internal readonly List<Dictionary<string, object>> requests = new List<Dictionary<string, object>>();

        public void checkSessionValidityOnServer(Action<bool> completionHandler) => completionHandler(FacebookAndroid.getAccessToken() != "");

        public void getMe(Action<string, FacebookMeResult> completionHandler)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                completionHandler("No connection", null);
            else
                completionHandler(null, new FacebookMeResult { id = Environment.UserName, name = Environment.UserName });
        }

        public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
        {
            if (verb == HTTPVerb.GET && path == "me/apprequests")
                completionHandler(null, new Dictionary<string, object> { ["data"] = new List<object>(requests) });
            else if (verb == HTTPVerb.DELETE && requests.RemoveAll(r => (string)r["id"] == path) > 0)
                completionHandler(null, true);
            else
                completionHandler("Cannot " + verb + " " + path, null);
        }
    }

    public static class FacebookCombo
    {
        public static void showGameRequestDialog(FacebookGameRequestContent content) => Facebook.instance.requests.Add(new Dictionary<string, object>
        {
            ["id"] = Guid.NewGuid().ToString("N"),
            ["message"] = content.message,
            ["data"] = content.data
        });
    }
}
