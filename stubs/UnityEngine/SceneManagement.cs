// Stand-in for the Unity engine (not the engine): scenes by build index. The host registers the build order
// (Host.Boot); a load takes effect at the end of the frame and unloads every object of the old scene first.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; }
        public string name => buildIndex >= 0 && buildIndex < World.buildOrder.Length ? World.buildOrder[buildIndex].name : null;
        internal Scene(int index) { buildIndex = index; }
        public static bool operator ==(Scene a, Scene b) => a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(World.activeScene);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(buildIndex);
        public static void LoadScene(int sceneBuildIndex) => World.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => World.RequestLoad(System.Array.FindIndex(World.buildOrder, s => s.name == sceneName));
    }
}
