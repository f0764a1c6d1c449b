// Stand-in for Unity's UI, events and scene management, with only the members that the game's
// scripts call. Nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void Invoke()
        {
            if (_listeners != null)
            {
                _listeners();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        private RectTransform _rectTransform = new RectTransform();

        public RectTransform rectTransform
        {
            get { return _rectTransform; }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load takes effect at the start of the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.Load(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Host.Load(Host.SceneIndex(sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.SceneName() };
        }
    }
}
