// Plain stand-in for the Unity engine API: UnityEngine.SceneManagement. A scene is built by the builder the
// host registered under its name (EngineHost.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name { get { return _name; } }
        public bool isLoaded { get { return _name == Engine.activeScene; } }
        // The scene's root objects; DontDestroyOnLoad objects are in no scene.
        public GameObject[] GetRootGameObjects() { return isLoaded ? Engine.Roots().ToArray() : new GameObject[0]; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
        // During a frame the load takes effect at the end of it; outside a frame at once.
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoadAsync(sceneName); }
    }
}
