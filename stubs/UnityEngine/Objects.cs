// Stand-in for Unity (UnityEngine): a plain stand-in that lets the game's scripts run without the
// engine. Objects, components and behaviours, with only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        internal virtual bool IsDestroyed => false;

        public static implicit operator bool(Object pObject) {
            return !ReferenceEquals ( pObject, null ) && !pObject.IsDestroyed;
        }

        /// <summary>Copies a GameObject with copies of its components, whose Awake and Start run afresh.</summary>
        public static Object Instantiate(Object pOriginal) {
            // Unlike Unity, this accepts only a GameObject and copies no children. The copy also
            // keeps the original's name, without the "(Clone)" suffix Unity adds.
            GameObject _original = (GameObject)pOriginal;
            GameObject _copy = new GameObject ( _original.name ) { tag = _original.tag, activeSelf = _original.activeSelf };
            _copy.transform.position = _original.transform.position;
            foreach ( Component _component in _original._components ) {
                Component _clone = (Component)_component.MemberwiseClone ( );
                _clone.gameObject = _copy;
                if ( _clone is MonoBehaviour _behaviour ) {
                    _behaviour._awoken = _behaviour._started = false;
                }
                _copy._components.Add ( _clone );
            }
            return _copy;
        }

        public static void DontDestroyOnLoad(Object pTarget) {
            ( pTarget as GameObject ?? ( (Component)pTarget ).gameObject )._kept = true;
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> _all = new List<GameObject> ( );
        internal readonly List<Component> _components = new List<Component> ( );
        internal bool _kept, _destroyed;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        internal override bool IsDestroyed => _destroyed;

        public GameObject(string pName) {
            name = pName;
            transform = new Transform { gameObject = this };
            _all.Add ( this );
        }

        public T AddComponent<T>() where T : Component, new() {
            T _component = new T { gameObject = this };
            _components.Add ( _component );
            return _component;
        }

        /// <summary>
        /// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here; Unity returns the transform.
        /// </summary>
        public T GetComponent<T>() where T : Component {
            return _components.OfType<T> ( ).FirstOrDefault ( );
        }

        /// <summary>
        /// Unlike Unity, activation sends no OnEnable, and deactivation sends OnDisable only to
        /// this object's own behaviours, not its children's.
        /// </summary>
        public void SetActive(bool pValue) {
            bool _wasActive = activeSelf;
            activeSelf = pValue;
            if ( _wasActive && !pValue ) {
                Application.Disable ( this );
            }
        }

        public static GameObject FindGameObjectWithTag(string pTag) {
            return FindGameObjectsWithTag ( pTag ).FirstOrDefault ( );
        }

        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[ ] FindGameObjectsWithTag(string pTag) {
            return _all.Where ( x => x.activeSelf && x.tag == pTag ).ToArray ( );
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider collider => GetComponent<Collider> ( );

        internal override bool IsDestroyed => gameObject._destroyed;

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T> ( );
        }

        /// <summary>Looks on this object first, then down its children.</summary>
        public T GetComponentInChildren<T>() where T : Component {
            T _found = GetComponent<T> ( );
            // Inactive objects are searched too, while Unity's default skips them.
            for ( int _idx = 0 ; _found == null && _idx < transform.childCount ; _idx++ ) {
                _found = transform.GetChild ( _idx ).GetComponentInChildren<T> ( );
            }
            return _found;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeSelf && !gameObject._destroyed;
    }

    public class MonoBehaviour : Behaviour {
        internal bool _awoken, _started;

        public void Invoke(string pMethodName, float pSeconds) {
            Application._timers.Add ( new Application.Timer { owner = this, due = Time._now + pSeconds, method = pMethodName } );
        }

        /// <summary>Runs to the first yield now; WaitForSeconds resumes it that much later, anything else next frame.</summary>
        public void StartCoroutine(IEnumerator pRoutine) {
            Application.Resume ( new Application.Timer { owner = this, routine = pRoutine } );
        }

        public void StopAllCoroutines() {
            Application._timers.RemoveAll ( x => x.owner == this && x.routine != null );
        }
    }

    public class WaitForSeconds {
        internal readonly float _seconds;

        public WaitForSeconds(float pSeconds) {
            _seconds = pSeconds;
        }
    }

    /// <summary>World positions only: a parent does not move its children.</summary>
    public class Transform : Component {
        private readonly List<Transform> _children = new List<Transform> ( );
        private Transform _parent;
        private Vector3 _forward = new Vector3 ( 0f, 0f, 1f );

        public Vector3 position { get; set; }

        public Vector3 forward {
            get { return _forward; }
            set { _forward = value; _forward.Normalize ( ); }
        }

        public Transform parent {
            get { return _parent; }
            set { _parent?._children.Remove ( this ); _parent = value; _parent?._children.Add ( this ); }
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;

        public Transform GetChild(int pIndex) {
            return _children [ pIndex ];
        }
    }
}
