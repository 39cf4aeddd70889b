/*
 * Keeps the one static Data instance and moves it between memory and data.json in the persistent
 * data path. Data stays null until LoadData or other code assigns it, so the gold, ads and save
 * methods need it loaded first. The three-argument SaveData first copies the timer, score, circle
 * snapshots and best score from a GameManager and then writes. The one-argument SaveData writes
 * Data unchanged.
 */
using System.IO;
using System;
using UnityEngine;

[System.Serializable]
public static class DataManager
{
    public static Data Data;
    static bool hasSaveData;


    public static int CurrentScore { get; set; }

    public static void GoldIncrease(int gold)
    {
        Data.Gold += gold;
    }
    public static void GoldDecrease(int gold)
    {
        Data.Gold -= gold;
    }

    public static void RemoveAds()
    {
        Data.ShowAds = false;
    }

    public static void SaveData()
    {
        string jsonData = JsonUtility.ToJson(Data);

        File.WriteAllText(Application.persistentDataPath + "/data.json", jsonData);
    }
    public static void SaveData(GameManager gameManager, Circle[] circles, bool isInGame)
    {
        Data.isContinue = gameManager.isContinue;
        Data.Timer = gameManager.GameTimer;
        CurrentScore = gameManager.Score;
        Data.Score = gameManager.Score;


        Data.Circles.Clear();
        foreach (Circle circle in circles)
        {
            Data.Circles.Add(new Data.CircleData(circle));
        }

        Debug.Log("파일 저장!");

        // A score of zero or less is never saved as resumable, whatever the caller passes for
        // isInGame.
        if (gameManager.Score > 0)
        {
            Data.isInGame = isInGame;
        }
        else
        {
            Data.isInGame = false;
        }
        Data.CircleCount = gameManager.CircleCount;
        // MaxScore only rises. A stored 40 and a new score of 25 leave 40.
        if (Data.MaxScore < gameManager.Score)
        {
            Data.MaxScore = gameManager.Score;
        }
        string jsonData = JsonUtility.ToJson(Data);
        Debug.Log(jsonData);
        File.WriteAllText(Application.persistentDataPath + "/data.json", jsonData);
    }
    public static void LoadData()
    {
        string path = "file:///" + Application.persistentDataPath + "/data.json";

        Debug.Log("파일검색:" + path);

        // The empty loop waits for the request to finish before its text is read.
        WWW reader = new WWW(path);
        while (!reader.isDone)
        {

        }
        string jsonData = reader.text;
        Debug.Log(jsonData);
        Debug.Log(jsonData != "");
        if (jsonData != "")
        {
            Debug.Log(jsonData);
            Data = JsonUtility.FromJson<Data>(jsonData);
            // isContinue is cleared on every load, so a resumed game offers its continue again.
            Data.isContinue = false;
            hasSaveData = true;
        }
        else
        {
            Data = new Data();
        }
    }
}
