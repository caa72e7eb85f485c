// Stand-in for Unity's player loop and Time: the host calls Frame(dt) once a frame and Unload()
// to drop the scene, so that a test or a new start begins clean.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        /// <summary>Runs one frame of dt seconds: physics, Starts, Updates, invokes, coroutines, tweens.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            // A long dt passes through unchanged, whereas Unity caps each frame's Time.deltaTime
            // at Time.maximumDeltaTime, which is a third of a second by default.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            Physics.Step(Time.deltaTime);

            MonoBehaviour[] live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                b.SendMessageSafe("Start");
            }
            foreach (MonoBehaviour b in live)
                if (b.started && b.isActiveAndEnabled) b.SendMessageSafe("Update");

            foreach (PendingInvoke inv in invokes.Where(i => Time.time >= i.at).ToArray())
            {
                invokes.Remove(inv);
                if (inv.owner) inv.owner.SendMessageSafe(inv.method);
            }

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && co.Ready()) co.Step();
            coroutines.RemoveAll(c => c.finished);

            DG.Tweening.DOTween.Step(Time.deltaTime);
        }

        /// <summary>Drops every object, coroutine, invoke, tween, pool and service state of the scene.</summary>
        public static void Unload()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.isDestroyed = true;
                foreach (Component c in go.components) c.isDestroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.KillAll();
            FastPoolManager.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            UM_GameServiceManager.Reset();
            UniAndroidPermission.Reset();
            Input.touches = new Touch[0];
            // Unity keeps Time.timeScale and Time.time across scene loads (Time.time counts from
            // the start of the application), but this unload sets them back to 1 and 0.
            Time.timeScale = 1f;
            Time.time = 0f;
            RenderSettings.skybox = null;
        }

        static MonoBehaviour[] LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    list.AddRange(go.components.OfType<MonoBehaviour>());
            return list.ToArray();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.Stop();
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down a hierarchy whose activity just changed.</summary>
        internal static void HierarchyChanged(GameObject root, bool wasActive)
        {
            if (wasActive) Deactivate(root, true);
            else if (root.activeInHierarchy) Activate(root);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.isDestroyed) c.Activate();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        static void Deactivate(GameObject go, bool isRoot)
        {
            if (!isRoot && !go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
                if (!c.isDestroyed) c.Deactivate();
            foreach (Transform child in go.transform.children.ToArray())
                Deactivate(child.gameObject, false);
        }
    }
}
