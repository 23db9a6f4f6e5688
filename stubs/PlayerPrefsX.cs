// A small working replacement of the outside PlayerPrefsX script, written from its callers: int
// arrays kept in PlayerPrefs.
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    /// <summary>
    /// An empty array for a key never saved.
    /// </summary>
    public static int[] GetIntArray(string key)
    {
        string saved = PlayerPrefs.GetString(key);
        if (saved == "")
        {
            return new int[0];
        }
        return System.Array.ConvertAll(saved.Split(','), int.Parse);
    }
}
