using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the player's record. It loads itself on first use from PlayerPrefs, where SaveUserData
/// keeps the whole record as JSON through Encryption; with nothing saved it is a new record.
/// </summary>
public static class UserDatabase
{
    private const string SaveKey = "UserData";

    private static UserData _userData;

    public static UserData userData
    {
        get
        {
            if (_userData == null)
            {
                LoadUserData();
            }
            return _userData;
        }
        set
        {
            _userData = value;
        }
    }

    private static void LoadUserData()
    {
        if (!PlayerPrefs.HasKey(SaveKey))
        {
            _userData = new UserData();
            return;
        }

        // LitJson reads object keys only as strings, so mapData is read on its own and its keys
        // are turned back into image keys.
        JsonData record = JsonMapper.ToObject(Encryption.DecryptData(PlayerPrefs.GetString(SaveKey)));
        Dictionary<string, MapData> mapData = JsonMapper.ToObject<Dictionary<string, MapData>>(record["mapData"].ToJson());
        ((IDictionary)record).Remove("mapData");

        _userData = JsonMapper.ToObject<UserData>(record.ToJson());
        _userData.mapData = new Dictionary<int, MapData>();
        foreach (KeyValuePair<string, MapData> pair in mapData)
        {
            _userData.mapData.Add(int.Parse(pair.Key), pair.Value);
        }
    }

    public static void SaveUserData()
    {
        PlayerPrefs.SetString(SaveKey, Encryption.EncryptData(JsonMapper.ToJson(userData)));
    }
}
