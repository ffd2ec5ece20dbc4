/*
 * Thin static wrappers over PlayerPrefs that store bools as the ints 1 and 0.
 */
using UnityEngine;

public class MyUtils : MonoBehaviour {

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetInt(string key)
    {
       return PlayerPrefs.GetInt(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetBool(string key,bool value)
    {

        if(value)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    /// <summary>
    /// Only a stored 1 reads as true; a key that was never written returns 0 from
    /// PlayerPrefs.GetInt, so unset flags read as false.
    /// </summary>
    public static bool GetBool(string key)
    {
        if (PlayerPrefs.GetInt(key) == 1)
        {
            return true;
        }
        else
            return false;
    }
}
