using System;
using UnityEngine;

/// <summary>
/// Sign-in, cloud save and achievements through the engine's Social API. Every call reports its
/// result to the callback, so the callers' fallback paths run when sign-in fails.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public void Initialize(Action<bool> callback)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (callback != null)
                callback(success);
        });
    }

    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// The Social API keeps no saved games, so there is no cloud record to replace the local one:
    /// the load reports failure and the caller keeps and saves its local record.
    /// </summary>
    public void LoadFromCloud(Action<bool> callback = null)
    {
        if (callback != null)
            callback(false);
    }

    /// <summary>
    /// The Social API has no sign-out; the player stays signed in with the platform.
    /// </summary>
    public void SignOut()
    {
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void UnlockAchievement(string id, Action<bool> callback = null)
    {
        Social.ReportProgress(id, 100.0, (bool success) =>
        {
            if (callback != null)
                callback(success);
        });
    }
}
