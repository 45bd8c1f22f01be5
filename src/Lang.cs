/*
 * Picks between Chinese and English strings using a language name saved in PlayerPrefs. Only the
 * exact name Chinese selects Chinese; an unset or different value gives English. The same rule
 * applies to a labeled Text at Start and to GetLangText.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lang : MonoBehaviour
{
    private static string lang = "Lang";
    public string chinese;
    public string english;
    private Text text;
    void Start()
    {
        text = GetComponent<Text>();
        text.text = GetLang().Equals(LangType.Chinese.ToString()) ? chinese : english;
    }

    public enum LangType
    {
        Chinese,
        English
    }

    public static string GetLangText(string cn, string en)
    {
        return GetLang().Equals(LangType.Chinese.ToString()) ? cn : en;
    }

    public static void SetLang(LangType v)
    {
        PlayerPrefs.SetString(lang, v.ToString());
        PlayerPrefs.Save();
    }

    public static string GetLang()
    {
        return PlayerPrefs.GetString(lang);
    }
}
