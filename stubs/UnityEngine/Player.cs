// Stand-in for Unity's player loop: frames, fixed steps with Rigidbody motion and trigger messages,
// coroutines and their yields, visibility messages, and scene loading. The host (example/) registers
// the scene builders and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<int> loaded = new HashSet<int>();
        internal static int building = -1, pendingScene = -1;
        static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int frame;
        static float fixedTime;

        /// <summary>Forgets every object and scene: a new start of the player.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            loaded.Clear();
            builders.Clear();
            contacts.Clear();
            pendingScene = -1;
            fixedTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
        }

        public static void AddScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly a sixtieth of a second times timeScale, whereas Unity's
            // deltaTime follows the real time the frame took.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                FixedStep();
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                b.Send("Update");
            }
            // Coroutines here resume only after yielding null, WaitForSeconds, WaitForEndOfFrame
            // or WaitForFixedUpdate. Anything else, such as a Coroutine or an AsyncOperation,
            // leaves them waiting for good, whereas Unity waits for that coroutine or operation to
            // finish and treats other values like null.
            Resume(c => c.frame < frame && (c.wait == null || c.wait is WaitForSeconds && Time.time >= c.until));
            foreach (Animator a in Object.FindObjectsOfType<Animator>())
            {
                a.Advance(Time.deltaTime);
            }
            foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>())
            {
                s.Advance(1 / 60f);
            }
            Visibility();
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (Object o in destroyQueue.ToList())
            {
                Kill(o as GameObject ?? ((Component)o).gameObject);
            }
            destroyQueue.Clear();
            if (pendingScene >= 0)
            {
                LoadScene();
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
        }

        static void FixedStep()
        {
            float delta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                b.Send("FixedUpdate");
            }
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 v = r.velocity * Time.fixedDeltaTime, p = r.transform.position;
                RigidbodyConstraints c = r.constraints;
                r.transform.position = new Vector3((c & RigidbodyConstraints.FreezePositionX) != 0 ? p.x : p.x + v.x,
                    (c & RigidbodyConstraints.FreezePositionY) != 0 ? p.y : p.y + v.y, (c & RigidbodyConstraints.FreezePositionZ) != 0 ? p.z : p.z + v.z);
            }
            Triggers();
            Resume(c => c.wait is WaitForFixedUpdate);
            Time.deltaTime = delta;
        }

        /// <summary>
        /// Colliders are spheres of their radius; a pair touches when one of them belongs to a Rigidbody's
        /// object and one of them is a trigger. A pair that ends because a collider went off ends silently.
        /// </summary>
        static void Triggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                foreach (Collider b in colliders.Where(c => c.gameObject != a.gameObject && (c.isTrigger || a.isTrigger)))
                {
                    if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            foreach (var (a, b) in now.Except(contacts).ToList())
            {
                Tell(a.gameObject, "OnTriggerEnter", b);
                Tell(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in contacts.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)).ToList())
            {
                Tell(a.gameObject, "OnTriggerExit", b);
                Tell(b.gameObject, "OnTriggerExit", a);
            }
            contacts = now;
        }

        static void Tell(GameObject target, string message, object arg = null)
        {
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>().Where(b => b.awoken))
            {
                b.Send(message, arg);
            }
        }

        /// <summary>A renderer is seen when an active camera is within 20 units of it in x and 12 in z.</summary>
        static void Visibility()
        {
            Camera[] cameras = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
            foreach (Renderer r in objects.SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                Vector3 p = r.transform.position;
                bool active = r.gameObject.activeInHierarchy;
                bool seen = active && r.enabled && cameras.Any(c => Math.Abs(c.transform.position.x - p.x) <= 20 && Math.Abs(c.transform.position.z - p.z) <= 12);
                if (seen != r.visible)
                {
                    r.visible = seen;
                    if (active)
                    {
                        Tell(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible");
                    }
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            c.done |= !more;
            c.wait = more ? c.routine.Current : null;
            c.frame = frame;
            if (c.wait is WaitForSeconds w)
            {
                c.until = Time.time + w.seconds;
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            routines.RemoveAll(c => c.done);
            foreach (Coroutine c in routines.Where(ready).ToList())
            {
                if (!c.done)
                {
                    Step(c);
                }
            }
        }

        /// <summary>The object became active in the hierarchy: Awake (once) and OnEnable, children after.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (go.activeInHierarchy)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>The object went inactive: OnDisable, and its behaviours' coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>().Where(b => b.awoken))
            {
                if (b.enabled)
                {
                    b.Send("OnDisable");
                }
                b.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Destroying sends OnDisable through Deactivate but never OnDestroy, which Unity sends to
        /// destroyed behaviours whose objects had been active.
        /// </summary>
        static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            go.transform.parent = null;
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        /// <summary>
        /// Destroys the loaded scenes' roots but those kept on load, builds the scene, then activates it.
        /// </summary>
        static void LoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in objects.Where(g => g.live && g.transform.parent == null && !g.dontDestroy).ToList())
            {
                Kill(root);
            }
            loaded.Clear();
            building = index;
            builders[index]();
            building = -1;
            // All of the scene is in the hierarchy before the first Awake, so that FindObjectsOfType sees it.
            List<GameObject> roots = objects.Where(g => g.scene == index && g.transform.parent == null && !g.live).ToList();
            roots.ForEach(g => g.live = true);
            foreach (GameObject root in roots.Where(g => g.activeInHierarchy))
            {
                Activate(root);
            }
            loaded.Add(index);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForFixedUpdate { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only isLoaded exists here, while Unity's Scene also carries a name, a build index and more.
    /// </summary>
    public struct Scene
    {
        public bool isLoaded;
    }

    /// <summary>
    /// Has no isDone, progress or allowSceneActivation, unlike Unity's AsyncOperation.
    /// </summary>
    public sealed class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of this frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Player.pendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene { isLoaded = Player.loaded.Contains(buildIndex) };
        }
    }
}
