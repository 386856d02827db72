// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, ScriptableObject and the attributes that the scripts carry. It keeps
// Unity's lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), its messages by name and its
// coroutines; the frame loop that drives them is in Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        internal bool destruido;
        string nombre = "";
        public string name { get => nombre; set => nombre = value; }
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destruido;
        public static bool operator ==(Object a, Object b)
        {
            bool anulo = a is null || a.destruido, bnulo = b is null || b.destruido;
            if (anulo || bnulo) return anulo && bnulo;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x && this == x;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Returns only the name, unlike Unity, whose Object.ToString appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Destroys at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object o) { if (o) Host.PorDestruir.Add(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistente = true;
        }
        public static Object Instantiate(Object original) => Host.Clona(original);

        public static Object FindObjectOfType(Type tipo) => Host.Busca(tipo).FirstOrDefault();
        /// <summary>The array is made of the element type asked for, so it reads back with 'as T[]'.</summary>
        public static Object[] FindObjectsOfType(Type tipo)
        {
            var lista = Host.Busca(tipo).ToList();
            Array a = Array.CreateInstance(tipo, lista.Count);
            for (int i = 0; i < lista.Count; i++) a.SetValue(lista[i], i);
            return (Object[])a;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool activo = true;
        /// <summary>The activation state last dispatched to the components (OnEnable/OnDisable).</summary>
        internal bool despachado;
        internal bool persistente;
        internal bool esAsset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] tipos)
        {
            this.name = name;
            Transform t = tipos.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            componentes.Add(t);
            Host.Objetos.Add(this);
            despachado = true;
            foreach (Type tipo in tipos) if (!typeof(Transform).IsAssignableFrom(tipo)) AddComponent(tipo);
        }

        public Transform transform => (Transform)componentes[0];
        public GameObject gameObject => this;
        public bool activeSelf => activo;
        public bool activeInHierarchy => !destruido && !esAsset && EnJerarquia;
        internal bool EnJerarquia => activo && (transform.padre == null || transform.padre.gameObject.EnJerarquia);
        /// <summary>
        /// Any string compares here, since there is no list of defined tags, while Unity reports an
        /// error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool valor)
        {
            if (activo == valor) return;
            activo = valor;
            Host.Sincroniza(this);
        }

        public Component AddComponent(Type tipo)
        {
            var c = (Component)Activator.CreateInstance(tipo);
            c.gameObject = this;
            componentes.Add(c);
            if (c is MonoBehaviour mb && !esAsset && activeInHierarchy) Host.Activa(mb);
            else if (c is Behaviour b && activeInHierarchy) b.AlActivar();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault(c => !((c as Object)?.destruido ?? false));
        public T[] GetComponents<T>() => componentes.Where(c => !c.destruido).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool incluirInactivos = false)
        {
            var r = new List<T>();
            foreach (Transform t in transform.Arbol())
                if (incluirInactivos || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents<T>());
            return r.ToArray();
        }
        internal T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.padre) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>Calls the named method on every MonoBehaviour here, private ones too; an IEnumerator
        /// result runs as a coroutine.</summary>
        public void SendMessage(string metodo, object valor = null)
        {
            // When no MonoBehaviour has the method, nothing happens here, unlike Unity, whose
            // default RequireReceiver option logs an error that the message has no receiver.
            foreach (MonoBehaviour mb in componentes.OfType<MonoBehaviour>().ToList())
                if (!mb.destruido) mb.Mensaje(metodo, valor);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string nombre) => Host.Objetos.FirstOrDefault(g => g.name == nombre && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool incluirInactivos = false) => gameObject.GetComponentsInChildren<T>(incluirInactivos);
        public void SendMessage(string metodo, object valor = null) => gameObject.SendMessage(metodo, valor);
    }

    public class Behaviour : Component
    {
        bool habilitado = true;
        public bool enabled
        {
            get => habilitado;
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                if (this is MonoBehaviour mb) { if (gameObject.despachado && gameObject.activeInHierarchy) Host.CambiaHabilitado(mb); }
                else if (gameObject.activeInHierarchy) { if (value) AlActivar(); else AlDesactivar(); }
            }
        }
        internal bool isActiveAndEnabled => habilitado && gameObject.activeInHierarchy;
        /// <summary>Engine components' own reaction to becoming active or inactive.</summary>
        internal virtual void AlActivar() { }
        internal virtual void AlDesactivar() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado, enCurso;

        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Metodo(Type tipo, string nombre)
        {
            lock (metodos)
            {
                if (metodos.TryGetValue((tipo, nombre), out var m)) return m;
                for (Type t = tipo; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == nombre && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return metodos[(tipo, nombre)] = m;
            }
        }
        internal bool Tiene(string nombre) => Metodo(GetType(), nombre) != null;

        /// <summary>Runs a message the way Unity does: private methods too, with the value when the
        /// method takes one, an IEnumerator result started as a coroutine.</summary>
        internal object Mensaje(string nombre, object valor = null)
        {
            MethodInfo m = Metodo(GetType(), nombre);
            if (m == null) return null;
            object r = Host.Protegido(() => m.Invoke(this, m.GetParameters().Length == 1 ? new[] { valor } : null));
            if (r is IEnumerator e) return ArrancaRutina(e, nombre);
            return r;
        }

        public void print(object mensaje) => Debug.Log(mensaje);

        public Coroutine StartCoroutine(IEnumerator rutina) => ArrancaRutina(rutina, null);
        public Coroutine StartCoroutine(string metodo) => StartCoroutine(metodo, null);
        public Coroutine StartCoroutine(string metodo, object valor)
        {
            MethodInfo m = Metodo(GetType(), metodo);
            if (m == null) { Debug.LogError("Coroutine '" + metodo + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { valor } : null);
            return ArrancaRutina(e, metodo);
        }
        Coroutine ArrancaRutina(IEnumerator e, string nombre)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { duenio = this, nombre = nombre, rutina = e };
            Host.Rutinas.Add(c);
            c.Avanza();
            return c;
        }
        public void StopCoroutine(string metodo) { foreach (var c in Host.Rutinas) if (c.duenio == this && c.nombre == metodo) c.terminada = true; }
        public void StopCoroutine(IEnumerator rutina) { foreach (var c in Host.Rutinas) if (c.duenio == this && c.rutina == rutina) c.terminada = true; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => padre;
            set
            {
                if (padre == value) return;
                Vector3 pos = position; Quaternion rot = rotation;
                padre?.hijos.Remove(this);
                padre = value;
                padre?.hijos.Add(this);
                // Unity keeps the world position and rotation when the parent changes.
                position = pos; rotation = rot;
                Host.Sincroniza(gameObject);
            }
        }
        public void SetParent(Transform p, bool mantenerMundo = true)
        {
            if (mantenerMundo) { parent = p; return; }
            Vector3 lp = localPosition; Quaternion lr = localRotation; Vector3 ls = localScale;
            parent = p;
            localPosition = lp; localRotation = lr; localScale = ls;
        }
        public Transform root => padre == null ? this : padre.root;
        public int childCount => hijos.Count;
        public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();
        internal IEnumerable<Transform> Arbol() { yield return this; foreach (var h in hijos.ToList()) foreach (var t in h.Arbol()) yield return t; }
        public Transform Find(string nombre)
        {
            Transform t = this;
            foreach (string parte in nombre.Split('/')) { t = t.hijos.FirstOrDefault(h => h.name == parte); if (t == null) return null; }
            return t;
        }
        public int GetSiblingIndex() => padre == null ? Host.Objetos.Where(g => g.transform.padre == null).ToList().IndexOf(gameObject) : padre.hijos.IndexOf(this);
        public void SetSiblingIndex(int i)
        {
            // Root objects keep their order here, unlike Unity, which moves them among the scene's
            // root objects.
            if (padre == null) return;
            padre.hijos.Remove(this);
            padre.hijos.Insert(Math.Clamp(i, 0, padre.hijos.Count), this);
        }

        public Vector3 lossyScale => padre == null ? localScale : Vector3.Scale(padre.lossyScale, localScale);
        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value;
        }
        public Vector3 position
        {
            get => padre == null ? localPosition : padre.TransformPoint(localPosition);
            set => localPosition = padre == null ? value : padre.InverseTransformPoint(value);
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => InverseTransformVector(p - position);
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 s = lossyScale, r = Quaternion.Inverse(rotation) * v;
            return new Vector3(r.x / s.x, r.y / s.y, r.z / s.z);
        }
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The required type is dropped, and AddComponent never reads this attribute, so no required
    /// component gets added, unlike Unity, which adds it along with the component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string ruta) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string texto) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float altura) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string texto) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
