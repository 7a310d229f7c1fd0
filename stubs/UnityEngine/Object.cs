// Stand-in for UnityEngine, which can't run here: the scene objects that the game's scripts use,
// written from their callers. The scene is one static tree of GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also accepts components
            // and other objects.
            return ((GameObject)original).Copy();
        }

        public static void Destroy(Object obj)
        {
            // The object is only detached, at once, and stays usable. Unity destroys it at the end
            // of the frame.
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            GameObject.roots.Remove(go);
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
            roots.Add(this);
        }

        // for the host: starts a fresh scene, all objects of the last one gone
        public static void NewScene()
        {
            roots.Clear();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.localScale = transform.localScale;
            copy.transform.localPosition = transform.localPosition;
            for (int i = 1; i < components.Count; i++)
            {
                // Components are cloned field by field, so references into the copied tree still
                // point at the original. Unity redirects such references to the copy.
                copy.Attach((Component)components[i].Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform);
            }
            return copy;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        /// <summary>
        /// A tag that matches nothing gives an empty array here even if it was never defined, where
        /// Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                root.Collect(tag, found);
            }
            return found.ToArray();
        }

        void Collect(string tag, List<GameObject> found)
        {
            if (!activeSelf)
            {
                return;
            }
            if (this.tag == tag)
            {
                found.Add(this);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(tag, found);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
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
        // runs the routine through at once; there is no frame to wait for
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 localPosition;
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this); else GameObject.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else GameObject.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
    }
}
