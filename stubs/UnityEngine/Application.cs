// Stand-in for Unity (UnityEngine): a plain stand-in of the engine's frame loop, scene loading,
// input, time and asset loading, with what the host needs to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Application {
        internal class Timer {
            public MonoBehaviour owner;
            public double due;
            public string method;
            public IEnumerator routine;
        }

        internal static readonly List<Timer> _timers = new List<Timer> ( );
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo> ( );
        private static string _pendingLevel;

        public static string loadedLevelName { get; private set; }

        /// <summary>The host's builder of a scene's objects, run when that scene loads.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Loads at the end of the frame: every object not kept by DontDestroyOnLoad goes first.</summary>
        public static void LoadLevel(string pName) {
            _pendingLevel = pName;
        }

        /// <summary>The host's frame: Awake and Start due, one physics step, Update, Invokes and coroutines, a pending load.</summary>
        public static void RunFrame(float pDeltaTime) {
            Time.deltaTime = pDeltaTime;
            Time._now += pDeltaTime;
            for ( bool _due = true ; _due ; ) {
                _due = false;
                foreach ( MonoBehaviour _behaviour in Behaviours ( ) ) {
                    if ( !_behaviour._awoken && _behaviour.gameObject.activeSelf ) {
                        _behaviour._awoken = _due = true;
                        Send ( _behaviour, "Awake" );
                    }
                }
                foreach ( MonoBehaviour _behaviour in Behaviours ( ) ) {
                    if ( _behaviour._awoken && !_behaviour._started && _behaviour.isActiveAndEnabled ) {
                        _behaviour._started = _due = true;
                        Send ( _behaviour, "Start" );
                    }
                }
            }
            // Exactly one FixedUpdate runs per frame here, and it sees the frame's own deltaTime
            // and time. Unity runs as many fixed steps as elapsed time calls for, zero or several,
            // and gives fixedDeltaTime inside FixedUpdate.
            SendToRunning ( "FixedUpdate" );
            List<Collider> _colliders = GameObject._all.Where ( x => x.activeSelf ).SelectMany ( x => x._components.OfType<Collider> ( ) ).ToList ( );
            // Triggers are tested only as distances against summed radii. OnTriggerStay goes only
            // to the trigger's own object, whereas Unity uses the real collider shapes and
            // notifies both objects.
            foreach ( Collider _trigger in _colliders.Where ( x => x.isTrigger ) ) {
                foreach ( Collider _other in _colliders ) {
                    if ( _trigger.gameObject != _other.gameObject && _trigger.enabled && _other.enabled && _trigger.gameObject.activeSelf
                         && Vector3.Distance ( _trigger.transform.position, _other.transform.position ) < _trigger.radius + _other.radius ) {
                        SendToRunning ( "OnTriggerStay", _trigger.gameObject, _other );
                    }
                }
            }
            SendToRunning ( "Update" );
            foreach ( Timer _timer in _timers.Where ( x => x.due <= Time._now + 1e-6 ).ToList ( ) ) {
                if ( !_timers.Contains ( _timer ) ) {
                    continue;
                }
                if ( _timer.routine != null ) {
                    Resume ( _timer );
                } else {
                    _timers.Remove ( _timer );
                    Send ( _timer.owner, _timer.method );
                }
            }
            Input._released.Clear ( );
            if ( _pendingLevel != null ) {
                string _level = _pendingLevel;
                _pendingLevel = null;
                foreach ( GameObject _object in GameObject._all.Where ( x => !x._kept ).ToList ( ) ) {
                    Destroy ( _object );
                }
                loadedLevelName = _level;
                sceneBuilder?.Invoke ( _level );
            }
        }

        /// <summary>Ends the game: every object goes, kept ones too, with its Invokes, coroutines and input.</summary>
        public static void Quit() {
            foreach ( GameObject _object in GameObject._all.ToList ( ) ) {
                Destroy ( _object );
            }
            _pendingLevel = null;
            Input._axes.Clear ( );
            Input._released.Clear ( );
        }

        internal static void Resume(Timer pTimer) {
            _timers.Remove ( pTimer );
            if ( pTimer.routine.MoveNext ( ) ) {
                pTimer.due = Time._now + ( pTimer.routine.Current is WaitForSeconds _wait ? _wait._seconds : 0 );
                _timers.Add ( pTimer );
            }
        }

        internal static void Disable(GameObject pObject) {
            _timers.RemoveAll ( x => x.owner.gameObject == pObject );
            foreach ( MonoBehaviour _behaviour in pObject._components.OfType<MonoBehaviour> ( ) ) {
                if ( _behaviour._awoken && _behaviour.enabled ) {
                    Send ( _behaviour, "OnDisable" );
                }
            }
        }

        private static void Destroy(GameObject pObject) {
            pObject.SetActive ( false );
            pObject._destroyed = true;
            GameObject._all.Remove ( pObject );
        }

        private static List<MonoBehaviour> Behaviours() {
            return GameObject._all.SelectMany ( x => x._components.OfType<MonoBehaviour> ( ) ).ToList ( );
        }

        private static void SendToRunning(string pMessage, GameObject pOnly = null, object pArgument = null) {
            foreach ( MonoBehaviour _behaviour in pOnly == null ? Behaviours ( ) : pOnly._components.OfType<MonoBehaviour> ( ).ToList ( ) ) {
                if ( _behaviour._started && _behaviour.isActiveAndEnabled ) {
                    Send ( _behaviour, pMessage, pArgument );
                }
            }
        }

        /// <summary>Calls a message by name, as the engine does, on whichever class of the behaviour declares it.</summary>
        private static void Send(MonoBehaviour pBehaviour, string pMessage, object pArgument = null) {
            (Type, string) _key = (pBehaviour.GetType ( ), pMessage);
            if ( !_messages.TryGetValue ( _key, out MethodInfo _method ) ) {
                for ( Type _type = _key.Item1 ; _method == null && _type != null ; _type = _type.BaseType ) {
                    _method = _type.GetMethod ( pMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
                }
                _messages [ _key ] = _method;
            }
            _method?.Invoke ( pBehaviour, BindingFlags.DoNotWrapExceptions, null, _method.GetParameters ( ).Length == 0 ? null : new[ ] { pArgument }, null );
        }

        internal static FieldInfo Field(Type pType, string pName) {
            FieldInfo _field = null;
            for ( ; _field == null && pType != null ; pType = pType.BaseType ) {
                _field = pType.GetField ( pName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
            }
            return _field;
        }
    }

    public static class Time {
        internal static double _now;

        public static float deltaTime { get; internal set; }
        public static float time => (float)_now;
    }

    /// <summary>Axes and button releases come from the host; a release lasts one frame.</summary>
    public static class Input {
        internal static readonly Dictionary<string, float> _axes = new Dictionary<string, float> ( );
        internal static readonly HashSet<string> _released = new HashSet<string> ( );

        /// <summary>
        /// An axis the host never set reads 0 here; Unity throws for a name not defined in its
        /// input settings.
        /// </summary>
        public static float GetAxis(string pName) {
            return _axes.TryGetValue ( pName, out float _value ) ? _value : 0f;
        }

        /// <summary>
        /// A button name unknown to Unity's input settings throws there; here it reads false.
        /// </summary>
        public static bool GetButtonUp(string pName) {
            return _released.Contains ( pName );
        }

        public static void SetAxis(string pName, float pValue) {
            _axes [ pName ] = pValue;
        }

        public static void ReleaseButton(string pName) {
            _released.Add ( pName );
        }
    }

    public static class Resources {
        /// <summary>
        /// Reads a text asset under the program's folder into a new instance of the type, one
        /// "_field: value" line a serialized field; null when there is no such file.
        /// </summary>
        public static Object LoadAssetAtPath(string pPath, Type pType) {
            string _file = Path.Combine ( AppContext.BaseDirectory, pPath );
            if ( !File.Exists ( _file ) ) {
                return null;
            }
            Object _asset = (Object)Activator.CreateInstance ( pType );
            foreach ( string _line in File.ReadAllLines ( _file ) ) {
                int _colon = _line.IndexOf ( ':' );
                FieldInfo _field = _colon > 0 ? Application.Field ( pType, _line.Substring ( 0, _colon ).Trim ( ) ) : null;
                _field?.SetValue ( _asset, Convert.ChangeType ( _line.Substring ( _colon + 1 ).Trim ( ), _field.FieldType, CultureInfo.InvariantCulture ) );
            }
            return _asset;
        }
    }
}
