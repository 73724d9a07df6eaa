// Stand-in for Unity's UI and scene manager (UnityEngine.UI, UnityEngine.SceneManagement): texts,
// buttons and images hold their state for the player to show; a scene load is done at the end of
// the frame by building what the player registered for that path.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite overrideSprite;
        public Color color;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>() ?? gameObject.AddComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
