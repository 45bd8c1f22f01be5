// A plain stand-in for Unity's engine: its UI and scene manager; event systems and Unity Ads are only names.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads scene i at the end of this frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
    }
}
