/*
 * Lets a UI swatch choose the trail color. Each swatch displays its own HTML color string, and
 * clicking it stores that string in PlayerPrefs and reloads the active scene. GetColor parses the
 * stored string and falls back to a built-in color when nothing has been saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrailingColor : MonoBehaviour
{
    public string colorStr;
    private Image _image;
    public static string colorKey = "colorKey";
    void Start()
    {
        _image = GetComponent<Image>();
        ColorUtility.TryParseHtmlString(colorStr, out var color);
        _image.color = color;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTrailingColor()
    {
        PlayerPrefs.SetString(colorKey, colorStr);
        PlayerPrefs.Save();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static Color GetColor()
    {
        var colorKeyValue = PlayerPrefs.GetString(colorKey);
        if (colorKeyValue.Equals(""))
        {
            ColorUtility.TryParseHtmlString("#A0EEE1", out var color);
            return color;
        }

        ColorUtility.TryParseHtmlString(colorKeyValue, out var colorValue);
        return colorValue;
    }
}
