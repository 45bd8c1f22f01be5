/*
 * Shows a measured frame rate on a UI Text and colors it by range. Update counts frames and, once
 * more than half a second of real time has passed, turns the count into a rate kept in a static
 * field. OnGUI then colors and labels the text from that rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsUi : MonoBehaviour
{
    private float fpsUpdateTime = 0.5f;  // 帧数更新时间
    public Text fps;
    private static float fpsNum;

    private float gameLastInterval = 0;  // 最后一段时间
    private static int numFrames = 0; // 帧数

    void Update()
    {
        FPS();
    }

    private void Awake()
    {
        Application.targetFrameRate = 120;
    }

    void OnGUI()
    {
        // Above 50 shows blue, above 40 up to 50 shows yellow, and 40 or less shows red.
        if (fpsNum > 50)
        {
            fps.color = new Color(0, 0.51f, 1);
        }
        else if (fpsNum > 40)
        {
            fps.color = new Color(1, 1, 0);
        }
        else
        {
            fps.color = Color.red;
        }

        fps.text = Lang.GetLangText("游戏帧率:", "FPS:") + fpsNum.ToString("000");

    }

    void FPS()
    {
        // 帧数
        numFrames++;

        // 经过的时间 游戏平均帧数 = 帧数 / 显示帧数的时间
        if (Time.realtimeSinceStartup > gameLastInterval + fpsUpdateTime)
        {

            // Example: 60 frames over 0.52 seconds gives about 115.4, which the three-digit format
            // shows as 115.
            fpsNum = numFrames / (Time.realtimeSinceStartup - gameLastInterval);

            // 数据重置
            numFrames = 0;

            gameLastInterval = Time.realtimeSinceStartup;

        }
    }
}
