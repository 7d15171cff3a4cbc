// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform), written from how the game's scripts call it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // A destroyed object converts to false.
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        // A deep copy at the root, named "<name>(Clone)", woken at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        static void Wake(GameObject obj)
        {
            EngineHost.Wake(obj);
            foreach (Transform child in obj.transform.children)
                Wake(child.gameObject);
        }

        /// <summary>
        /// The object is destroyed at once: the flag is set, and a game object leaves the object
        /// list and its parent straight away, along with its components and children. Unity instead
        /// destroys the object only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
                return;
            EngineHost.objects.Remove(gameObject);
            gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
            gameObject.transform.parentTransform = null;
            foreach (Component c in gameObject.components)
                c.destroyed = true;
            foreach (Transform child in gameObject.transform.children.ToArray())
                Destroy(child.gameObject);
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool activeSelfValue = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool active
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only stores the flag. Unity also calls OnEnable or OnDisable on the object's scripts,
        /// and calls Awake the first time an inactive object is activated.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfValue = value;
        }

        // Adding a RectTransform replaces the Transform, as a UI object has.
        public T AddComponent<T>() where T : Component, new()
        {
            // Only constructs the component. When a MonoBehaviour is added to an active object,
            // Unity runs its Awake and OnEnable at once.
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    t.localPosition = transform.localPosition;
                }
                transform = t;
                components.Insert(0, t);
            }
            else
                components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array here, unlike Unity, which throws for a tag that
            // is not defined.
            return EngineHost.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        // Copies this object, its components as they stand and its children, under parent.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelfValue = activeSelfValue };
            copy.components.Clear();
            foreach (Component c in components)
            {
                Component clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = false;
                if (clone is Transform t)
                {
                    copy.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = parent;
                    parent?.children.Add(t);
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the body up to its first yield at once; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartCoroutine(this, routine);
        }
    }

    // Positions and rotations are world values; the local ones are relative to the parent.
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // localScale is not applied, so a parent's scale never changes a child's world
            // position here. In Unity, a child at local x 1 under a parent scaled by 2 sits 2
            // units away.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world position and rotation.
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;

        // Set with a Vector3 by the scripts; its z is left as it was.
        public Vector3 anchoredPosition
        {
            get { return anchoredPosition3D; }
            set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        }
    }
}
