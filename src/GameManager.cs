/*
 * Holds game state that lives across scenes, plus the counters that pace ads and review prompts,
 * in a singleton that persists between scenes. Awake fixes the frame rate and vsync, keeps the
 * screen awake, resets every field and fills in missing PlayerPrefs defaults. Update then advances
 * the ad timer each frame. Pausing hands the sleep timeout back to the system, and resuming
 * disables sleep again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager>
{
    public int ImageKey { get; set; }
    public string Category { get; set; }
    public int GridIndex { get; set; }
    public List<string> ClearKeys { get; set; }
    public string DestSceneName { get; set; }

    public string PrevSceneName { get; set; }
    public int PrevNormalClearCount { get; set; }

    public bool IsNormalBigClear { get; set; }

    public float AdMinTimeCount
    {
        get
        {
            return 60f;
        }
    }

    public float AdMaxTimeCount
    {
        get
        {
            return 600f;
        }
    }

    public int AdThreadholdStageClearCount
    {
        get
        {
            return 4;
        }
    }

    public float AdTimeCount { get; set; }
    public int AdStageClearCount { get; set; }

    public int FirstReviewCount
    {
        get
        {
            return 20;
        }
    }

    public int SecondReviewCount
    {
        get
        {
            return 200;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 1;//60分の１秒に1回画面更新

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ImageKey = 0;
        Category = string.Empty;
        GridIndex = 0;
        ClearKeys = new List<string>();
        DestSceneName = string.Empty;
        PrevSceneName = string.Empty;
        PrevNormalClearCount = -1;
        IsNormalBigClear = true;
        // With these constants the timer starts at 600 - 60 = 540, so Update lifts it to the 600
        // cap after 60 seconds of frames instead of the full 600.
        AdTimeCount = AdMaxTimeCount - AdMinTimeCount;
        AdStageClearCount = 0;

        SetPlayPrefs();
    }

    private void Update()
    {
        // The timer adds real frame time, and the clamp holds it at AdMaxTimeCount, so it stops
        // growing however long the game runs.
        AdTimeCount = AdTimeCount + Time.deltaTime;
        if (AdTimeCount > AdMaxTimeCount)
            AdTimeCount = AdMaxTimeCount;
    }

    /// <summary>
    /// Writes a key only when it is absent, so saved player choices survive each launch and repeat
    /// calls leave existing keys unchanged; ControlPad, ControlPadPos and Magnifying default to 0,
    /// and the other keys default to 1.
    /// </summary>
    public void SetPlayPrefs()
    {
        if (!PlayerPrefs.HasKey("BGM"))
            PlayerPrefs.SetInt("BGM", 1);
        if (!PlayerPrefs.HasKey("SFX"))
            PlayerPrefs.SetInt("SFX", 1);
        if (!PlayerPrefs.HasKey("ControlPad"))
            PlayerPrefs.SetInt("ControlPad", 0);
        if (!PlayerPrefs.HasKey("ControlPadPos"))
            PlayerPrefs.SetInt("ControlPadPos", 0);
        if (!PlayerPrefs.HasKey("ControlPadSpeed"))
            PlayerPrefs.SetInt("ControlPadSpeed", 1);
        if (!PlayerPrefs.HasKey("Magnifying"))
            PlayerPrefs.SetInt("Magnifying", 0);
        if (!PlayerPrefs.HasKey("LifeMode"))
            PlayerPrefs.SetInt("LifeMode", 1);
        if (!PlayerPrefs.HasKey("AutoCheck"))
            PlayerPrefs.SetInt("AutoCheck", 1);
        if (!PlayerPrefs.HasKey("AutoFill"))
            PlayerPrefs.SetInt("AutoFill", 1);
        if (!PlayerPrefs.HasKey("MapColor"))
            PlayerPrefs.SetInt("MapColor", 1);
    }

    /// <summary>
    /// Awake already set NeverSleep; this keeps that setting while the app is in the foreground and
    /// releases it while paused.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
