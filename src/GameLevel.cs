using UnityEngine;

/// <summary>
/// Saves the level progress: the index of the level last won.
/// </summary>
public class GameLevel
{
    private static string _key = "gameLevel";

    public static void SetIndex(int index)
    {
        PlayerPrefs.SetInt(_key, index);
        PlayerPrefs.Save();
    }
}
