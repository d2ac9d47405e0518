// Stand-in for the Unity engine, not the engine: the UI, navigation and scene members called.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target) => (destination = target) != null;

        // Straight at the destination, without passing it.
        internal override void Step()
        {
            var way = (destination ?? transform.position) - transform.position;
            float step = speed * Time.deltaTime, left = way.magnitude;
            transform.position += left <= step ? way : step / left * way;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => SceneManager.scenes[buildIndex].name;
    }

    public static class SceneManager
    {
        // The host's scenes in build order, each with what builds it.
        public static readonly List<(string name, Action build)> scenes = new();
        static int active = -1, next = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, sceneBuildIndex.ToString());

        static void LoadScene(int index, string asked)
        {
            if (index < 0 || index >= scenes.Count)
                Console.Error.WriteLine($"Scene '{asked}' is not in the build");
            else
                next = index;
        }

        // At the end of the frame: every object goes and the scene is built.
        internal static void Apply()
        {
            if (next < 0)
                return;
            (active, next) = (next, -1);
            GameObject.all.Clear();
            scenes[active].build();
        }
    }
}
