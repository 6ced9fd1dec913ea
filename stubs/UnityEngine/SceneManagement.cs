// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName };

        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

        public static void LoadSceneAsync(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
