/*
 * Handles Facebook login through the Prime31 plugin and Google Play Games sign-in, keeping the
 * Facebook name, avatar and logged flag in static fields. One pending callback, loginResult, gets
 * the outcome of a Facebook login. It is called at most once and then cleared, and a newly passed
 * callback replaces it. A successful check runs CheckLogged, then CheckValidity, LoginSuccess,
 * GetMeResult and GetAvatar, and only then reports true. Google sign-in stores its outcome in the
 * CanAutoLogGPS preference.
 */
using Prime31;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using static MIVEFEN.PlayFabPhotonPlugin.PlayFabHelper;
using MIVEFEN.Localization;

public static class SocialMedia
{
    private static bool firstSilent = true;
    private static bool logOnStart = true;
    private static System.Action<bool> loginResult = null;
    private static bool logged;
    private static string facebookName;
    private static Texture2D avatar;

    private const string appInviteKey = "APP_INVITE";

    /// <summary>
    /// Never returns null: before a successful profile fetch it returns an empty string.
    /// </summary>
    public static string FacebookName { get { return facebookName == null ? string.Empty : facebookName; } }
    public static bool Logged { get { return logged; } }
    public static Texture2D Avatar { get { return avatar; } }
    public static bool LogOnStart { get { return logOnStart; } set { logOnStart = value; } }
    public static string FacebookToken { get { return FacebookAndroid.getAccessToken(); } }

    /// <summary>
    /// Calls to this are dropped unless the DEBUG_LOGS symbol is defined, and the body is empty
    /// anyway.
    /// </summary>
    [Conditional("DEBUG_LOGS")]
    static void Log(string text)
    {
    }

    /// <summary>
    /// Each call adds the Facebook event handlers again, so a second Init makes every login event
    /// run them twice. With LogOnStart off, the callback gets false right away, and Play Games is
    /// still activated.
    /// </summary>
    public static void Init(System.Action<bool> result)
    {
        loginResult = result;
        FacebookManager.sessionOpenedEvent += LoginSuccess;
        FacebookManager.loginFailedEvent += LoginFailed;
        FacebookAndroid.init(true);

        if (LogOnStart)
        {
            CheckLogged();
        }
        else
        {
            if (loginResult != null)
            {
                loginResult(false);
                loginResult = null;
            }
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
           .Build();

        // Initialize and activate the platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// The request carries appInviteKey as its data, which is how DeleteInviteRequests later finds
    /// these invites.
    /// </summary>
    public static void InviteFacebookFriends()
    {
        Log("Invite called");
        FacebookCombo.showGameRequestDialog(new FacebookGameRequestContent()
        {
            message = LocalizationManager.GetText("leaderboards_menu_invite_text"),
            title = LocalizationManager.GetText("leaderboards_menu_invite_button"),
            data = appInviteKey
        });
    }

    private static void OnGoogleSignOut()
    {
        if (GUIController.instance && GUIController.instance.optionsPane)
        {
            GUIController.instance.optionsPane.SetGoogleButton();
        }
    }

    private static void GoogleAuthFinished(bool success, string message)
    {
        if (success)
        {
            GoogleAuthSuccessfull();
        }
        else
        {
            GoogleAuthFailed(message);
        }
    }

    /// <summary>
    /// Refreshes the options button, allows automatic Google sign-in later and, once the game has
    /// finished init, reinitialises the IAP store.
    /// </summary>
    private static void GoogleAuthSuccessfull()
    {
        firstSilent = true;
        if (GUIController.instance != null)
        {
            GUIController.instance.optionsPane.SetGoogleButton();
        }
        PlayerPrefsController.SetInt("CanAutoLogGPS", 1);
        if (GameManager.initDone)
        {
            GameController.Instance.iapStore.Init();
        }
    }

    /// <summary>
    /// Clears the automatic sign-in flag and saves preferences at once.
    /// </summary>
    private static void GoogleAuthFailed(string error)
    {
        PlayerPrefsController.SetInt("CanAutoLogGPS", 0);
        PlayerPrefsController.SaveAll();

    }

    /// <summary>
    /// A token the server rejects leads to a full interactive login rather than a failure report.
    /// </summary>
    private static void CheckValidity(bool valid)
    {
        if (valid)
        {
            LoginSuccess();
        }
        else
        {
            LoginFacebook();
        }
    }

    /// <summary>
    /// Does nothing offline or when already authenticated. The result arrives later in
    /// GoogleAuthFinished.
    /// </summary>
    public static void LoginToGoogle()
    {
        if (!ConnectivityManager.Instance.IsInternetConnected())
        {
            return;
        }
        if (!Social.localUser.authenticated)
        {
            firstSilent = true;
            Social.localUser.Authenticate(GoogleAuthFinished);
        }
    }

    /// <summary>
    /// Signs out, refreshes the options button and stops automatic sign-in.
    /// </summary>
    public static void LogoutFromGoogle()
    {
        PlayGamesPlatform.Instance.SignOut();
        OnGoogleSignOut();
        PlayerPrefsController.SetInt("CanAutoLogGPS", 0);
    }

    public static bool IsLoggedToGoogle()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// A null result keeps any pending callback. The outcome arrives later through the
    /// sessionOpened or loginFailed events hooked in Init.
    /// </summary>
    public static void LoginFacebook(System.Action<bool> result = null)
    {
        if (result != null)
        {
            loginResult = result;
        }
       
        string[] scope = new string[] { "email", "user_friends" };
        FacebookAndroid.loginWithReadPermissions(scope);
    }

    /// <summary>
    /// With no stored access token, the callback gets false at once. Otherwise the token is checked
    /// on the server first.
    /// </summary>
    public static void CheckLogged(System.Action<bool> result = null)
    {
        if (result != null)
        {
            loginResult = result;
        }
        if (!string.IsNullOrEmpty(FacebookAndroid.getAccessToken()))
        {
            Facebook.instance.checkSessionValidityOnServer(CheckValidity);
        }
        else
        {
            if (loginResult != null)
            {
                loginResult(false);
                loginResult = null;
            }
        }
    }

    public static void LogoutFacebook()
    {
        FacebookAndroid.logout();
        logged = false;
    }

    static void LoginSuccess()
    {
        Log("Login Success");
        Facebook.instance.getMe(GetMeResult);
        DeleteInviteRequests();
    }

    static void DeleteInviteRequests()
    {
        // Walks the app requests from last to first and deletes only those whose data equals
        // appInviteKey. Delete results are ignored, and a failed listing only logs.
        Facebook.instance.graphRequest("me/apprequests", HTTPVerb.GET,
        (error, response) =>
        {
            if (error == null)
            {
                var dict = response as IDictionary;
                var data = dict["data"] as IList;
                for (int i = data.Count - 1; i >= 0; i--)
                {
                    var dataDict = data[i] as IDictionary;
                    var innerData = dataDict["data"] as string;
                    if (appInviteKey.Equals(innerData))
                    {
                        var reqToDel = dataDict["id"] as string;
                        Facebook.instance.graphRequest(reqToDel, HTTPVerb.DELETE,
                            (delError, delResponse) =>
                            {
                            });
                    }
                }
            }
            else
            {
                Log("Failed get request");
            }
        });
    }

    /// <summary>
    /// An error is treated like a failed login. On success, the name and the logged flag are set
    /// before the avatar download, so the callback fires only after that download.
    /// </summary>
    static void GetMeResult(string error, FacebookMeResult response)
    {
        if (error != null)
        {
            LoginFailed(null);
            return;
        }
        facebookName = response.name;
        logged = true;
        PlayFabController.StartCoroutine(GetAvatar(response.id));
    }

    /// <summary>
    /// The callback gets true even when the download fails. The avatar is replaced only when there
    /// is no error.
    /// </summary>
    static IEnumerator GetAvatar(string facebookID)
    {
        string url = "http://graph.facebook.com/" + facebookID + "/picture?type=square";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            avatar = www.texture;
        }
        if (loginResult != null)
        {
            loginResult(true);
            loginResult = null;
        }
    }

    /// <summary>
    /// Sets logged to false and reports false to any pending callback.
    /// </summary>
    static void LoginFailed(P31Error error)
    {
        Log("Login Failed");
        logged = false;
        if (loginResult != null)
        {
            loginResult(false);
            loginResult = null;
        }
    }
}
