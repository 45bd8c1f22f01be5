using UnityEngine;

/// <summary>
/// Saves each level's challenge record: its clear time under _key + level.
/// </summary>
public class ChallengeInfo : MonoBehaviour
{
    public static string _key = "ChallengeInfo";
    public static ChallengeInfo Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void SetInfo(int level, string time)
    {
        PlayerPrefs.SetString(_key + level, time);
        PlayerPrefs.Save();
    }
}
