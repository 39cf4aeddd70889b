/*
 * Holds the saved game state that DataManager writes as JSON through JsonUtility: counters, flags,
 * gold, scores and a snapshot of each circle on the board. The constructor gives the defaults that
 * LoadData falls back to when the file text is empty, such as a Timer of 1800 and isFirstLaunch
 * true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Data
{
    public int TitleSceneCount;
    public int PlayCount;
    public bool ShowTutorial;
    public bool isContinue;
    public float Timer;
    public bool isFirstLaunch;
    public int ContinueCount;
    public int Gold;
    public bool isInGame;

    [System.Serializable]
    public class CircleData
    {
        /// <summary>
        /// Captures the circle's count, color, scale, world position and the rotation of its first
        /// TextMeshProUGUI child, which GameManager.LoadSaveGame uses to rebuild it.
        /// </summary>
        public CircleData(Circle circle)
        {
            this.Count = circle.GetCount();
            this.color = circle.color;
            this.Scale = circle.transform.localScale;
            this.Position = circle.transform.position;
            this.Rotation = circle.transform.GetComponentInChildren<TMPro.TextMeshProUGUI>().transform.rotation;
        }
        public int Count;
        public Color color;
        public Vector3 Scale;
        public Vector3 Position;
        public Quaternion Rotation;

    }

    /// <summary>
    /// JsonUtility stores this list as an array; the three-argument SaveData clears it and refills
    /// it from the live circles on every call.
    /// </summary>
    public List<CircleData> Circles;

    public int CircleCount;
    public int Score;
    public int MaxScore;

    public bool ShowAds;


    public Data()
    {
        TitleSceneCount = 0;
        PlayCount = 0;
        ShowTutorial = false;
        isContinue = false;
        Timer = 1800;
        isFirstLaunch = true;
        ContinueCount = 0;
        ShowAds = true;
        Gold = 0;
        isInGame = false;

        Circles = new List<CircleData>();
        CircleCount = 0;
        Score = 0;
        MaxScore = 0;
    }
}
