// Stand-in for the Unity player's own loop, which the project's start (example/) and the tests
// drive: Host.Cuadro runs one frame with a given deltaTime, and Host keeps the build list of scenes,
// the prefabs registered by resource path, the keys pressed and whether Application.Quit was called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> Objetos = new List<GameObject>();
        internal static List<Object> PorDestruir = new List<Object>();
        internal static List<Coroutine> Rutinas = new List<Coroutine>();
        internal static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static List<(string nombre, Action construye)> Escenas = new List<(string, Action)>();
        internal static int escenaActiva = -1, escenaPendiente = -1, escenaPendienteAsync = -1;
        internal static AsyncOperation cargaPendiente;
        internal static HashSet<KeyCode> teclasAbajo = new HashSet<KeyCode>(), teclasArriba = new HashSet<KeyCode>(), pendientes = new HashSet<KeyCode>();

        /// <summary>Exceptions thrown by the game's code; Unity logs them and goes on.</summary>
        public static List<Exception> Errores = new List<Exception>();
        public static bool SalidaPedida { get; internal set; }
        /// <summary>Where PlayerPrefs are kept (Application.persistentDataPath).</summary>
        public static string RutaDatos = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "carreracoches");

        /// <summary>Adds a scene to the build list: its name and the code that builds it.</summary>
        public static void AgregaEscena(string nombre, Action construye) => Escenas.Add((nombre, construye));

        /// <summary>Registers a prefab under a resource path; it leaves the scene and gets no lifecycle.</summary>
        public static void RegistraPrefab(string ruta, GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Arbol()) { t.gameObject.esAsset = true; Objetos.Remove(t.gameObject); }
            prefab.activo = true;
            Prefabs[ruta] = prefab;
        }

        /// <summary>Loads the first scene, as the player does at launch.</summary>
        public static void Inicia(string escena) => CargaEscena(Escenas.FindIndex(e => e.nombre == escena));

        /// <summary>A key goes down on the next frame and up on the one after.</summary>
        public static void PulsaTecla(KeyCode k) => pendientes.Add(k);

        /// <summary>Runs one frame of deltaTime seconds (before timeScale).</summary>
        public static void Cuadro(float dt)
        {
            Time.Avanza(dt);
            teclasArriba = new HashSet<KeyCode>(teclasAbajo);
            teclasAbajo = pendientes;
            pendientes = new HashSet<KeyCode>();

            foreach (MonoBehaviour mb in Activos<MonoBehaviour>())
                if (!mb.iniciado && mb.despierto && mb.enCurso && mb.gameObject.activeInHierarchy) { mb.iniciado = true; mb.Mensaje("Start"); }
            // Physics takes one step a frame with that frame's deltaTime, and no FixedUpdate
            // message is sent, unlike Unity, which steps physics at a fixed timestep zero or more
            // times a frame and calls FixedUpdate before each step.
            Physics2D.Paso(Time.deltaTime);
            Llama("Update");
            foreach (Coroutine c in Rutinas.ToList()) if (Viva(c) && c.Lista(false)) c.Avanza();
            Llama("LateUpdate");
            foreach (ParticleSystem ps in Activos<ParticleSystem>()) ps.Avanza(Time.deltaTime);
            GUI.Limpia();
            // OnGUI is called once a frame here, unlike Unity, which calls it at least twice a
            // frame (layout, then repaint) and again for each input event.
            Llama("OnGUI");
            foreach (Coroutine c in Rutinas.ToList()) if (Viva(c) && c.Lista(true)) c.Avanza();
            Rutinas.RemoveAll(c => !Viva(c));
            // Destroyed objects are removed only here, after OnGUI and the end-of-frame
            // coroutines, whereas Unity removes them once the current update loop ends and before
            // rendering.
            while (PorDestruir.Count > 0)
            {
                var lote = PorDestruir;
                PorDestruir = new List<Object>();
                foreach (Object o in lote) DestruyeAhora(o);
            }
            SceneManager.AvanzaCargas();
            if (escenaPendiente >= 0) { int i = escenaPendiente; escenaPendiente = -1; CargaEscena(i); }
        }

        /// <summary>Runs frames at 60 a second for that many seconds of game time.</summary>
        public static void Espera(float segundos)
        {
            int cuadros = (int)Math.Round(segundos * 60f);
            for (int i = 0; i < cuadros && !SalidaPedida; i++) Cuadro(1f / 60f);
        }

        /// <summary>Unity's domain reload: the engine empties and the game's static fields start again
        /// from their initial values, as at a new launch. PlayerPrefs are read again from disk.</summary>
        public static void Reinicia(Assembly juego)
        {
            foreach (GameObject go in Objetos.ToList()) DestruyeAhora(go);
            Objetos = new List<GameObject>(); PorDestruir = new List<Object>(); Rutinas = new List<Coroutine>();
            Prefabs = new Dictionary<string, GameObject>(); Escenas = new List<(string, Action)>();
            escenaActiva = escenaPendiente = -1; cargaPendiente = null; SalidaPedida = false; Errores = new List<Exception>();
            teclasAbajo = new HashSet<KeyCode>(); teclasArriba = new HashSet<KeyCode>(); pendientes = new HashSet<KeyCode>();
            Time.Reinicia(); PlayerPrefs.Reinicia(); Resources.Reinicia(); Physics2D.Reinicia(); GUI.Limpia();
            AudioListener.pause = false; AudioListener.volume = 1f; Localization.language = "English";
            UICamera.Reinicia(); UIButton.current = null; UIItemSlot.mDraggedItem = null; Social.Reinicia(); SceneManager.sceneLoaded = null;
            if (!iniciales.ContainsKey(juego)) iniciales[juego] = ValoresIniciales(juego);
            foreach (var (campo, valor) in iniciales[juego]) campo.SetValue(null, valor());
        }

        static Dictionary<Assembly, List<(FieldInfo, Func<object>)>> iniciales = new Dictionary<Assembly, List<(FieldInfo, Func<object>)>>();

        /// <summary>Each static field as its type's initializer leaves it, read before the game runs;
        /// an array or an empty collection is made anew at each reload.</summary>
        static List<(FieldInfo, Func<object>)> ValoresIniciales(Assembly juego)
        {
            var r = new List<(FieldInfo, Func<object>)>();
            foreach (Type t in juego.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Read-only static fields are left as they stand at a reload. An object other
                    // than an array or an empty collection is handed back as the same instance
                    // each time, so changes made to it carry over. An array is cloned shallowly.
                    // Unity's domain reload differs: it runs every static initializer again.
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    object v = f.GetValue(null);
                    if (v is Array a) r.Add((f, () => a.Clone()));
                    else if (v is System.Collections.ICollection c && c.Count == 0) r.Add((f, () => Activator.CreateInstance(v.GetType())));
                    else r.Add((f, () => v));
                }
            }
            return r;
        }

        internal static bool Viva(Coroutine c) => !c.terminada && c.duenio && c.duenio.gameObject.activeInHierarchy;

        /// <summary>The components of that type on active objects, as a list taken now.</summary>
        internal static List<T> Activos<T>() =>
            Objetos.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<T>()).ToList();

        static void Llama(string mensaje)
        {
            foreach (MonoBehaviour mb in Activos<MonoBehaviour>())
                if (mb.iniciado && mb.enCurso && !mb.destruido && mb.gameObject.activeInHierarchy && mb.Tiene(mensaje)) mb.Mensaje(mensaje);
        }

        internal static void Protegido(Action a) => Protegido(() => { a(); return null; });
        internal static object Protegido(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errores.Add(e);
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
                return null;
            }
        }

        /// <summary>Brings the components of this object and those below it in line with whether they
        /// are active in the hierarchy: Awake and OnEnable, or OnDisable.</summary>
        internal static void Sincroniza(GameObject raiz)
        {
            foreach (Transform t in raiz.transform.Arbol())
            {
                GameObject go = t.gameObject;
                if (go.destruido || go.esAsset) continue;
                bool real = go.EnJerarquia;
                if (real == go.despachado) continue;
                go.despachado = real;
                foreach (Component c in go.componentes.ToList())
                {
                    if (go.despachado != real) break;
                    if (c is MonoBehaviour mb) { if (real) Activa(mb); else Desactiva(mb); }
                    else if (c is Behaviour b && b.enabled) { if (real) b.AlActivar(); else b.AlDesactivar(); }
                    else if (c is ParticleSystem ps && real) ps.tiempo = 0;
                }
                if (!real) Physics2D.Suelta(go);
            }
        }

        internal static void Activa(MonoBehaviour mb)
        {
            if (!mb.despierto) { mb.despierto = true; mb.Mensaje("Awake"); }
            if (mb.enabled && !mb.enCurso && !mb.destruido && mb.gameObject.activeInHierarchy) { mb.enCurso = true; mb.Mensaje("OnEnable"); }
        }

        static void Desactiva(MonoBehaviour mb)
        {
            foreach (Coroutine c in Rutinas) if (c.duenio == mb) c.terminada = true;
            if (mb.enCurso) { mb.enCurso = false; mb.Mensaje("OnDisable"); }
        }

        internal static void CambiaHabilitado(MonoBehaviour mb)
        {
            if (mb.enabled) Activa(mb);
            else if (mb.enCurso) { mb.enCurso = false; mb.Mensaje("OnDisable"); }
        }

        internal static void DestruyeAhora(Object o)
        {
            if (o.destruido) return;
            if (o is GameObject go)
            {
                go.activo = false;
                Sincroniza(go);
                foreach (Transform t in go.transform.Arbol().ToList())
                {
                    foreach (MonoBehaviour mb in t.gameObject.componentes.OfType<MonoBehaviour>()) if (mb.despierto) mb.Mensaje("OnDestroy");
                    foreach (Component c in t.gameObject.componentes) c.destruido = true;
                    t.gameObject.destruido = true;
                    Objetos.Remove(t.gameObject);
                }
                go.transform.padre?.hijos.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Desactiva(mb); if (mb.despierto) mb.Mensaje("OnDestroy"); }
                c.destruido = true;
                c.gameObject.componentes.Remove(c);
            }
            else o.destruido = true;
        }

        internal static IEnumerable<Object> Busca(Type tipo) =>
            Objetos.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.Cast<Object>().Prepend(g)).Where(tipo.IsInstanceOfType).ToList();

        internal static void CargaEscena(int i)
        {
            if (i < 0 || i >= Escenas.Count) { Debug.LogError("Scene " + i + " couldn't be loaded: it is not in the build list"); return; }
            foreach (GameObject go in Objetos.Where(g => g.transform.padre == null && !g.persistente).ToList()) DestruyeAhora(go);
            escenaActiva = i;
            Time.timeSinceLevelLoad = 0;
            Escenas[i].construye();
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        // ---- Instantiate: copies the objects, their components and their serialized fields, and
        // points references inside the copy at the copy.
        internal static Object Clona(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            var mapa = new Dictionary<Object, Object>();
            GameObject copia = CopiaArbol(go, null, mapa);
            copia.name = go.name + "(Clone)";
            foreach (var par in mapa.ToList())
                if (par.Key is Component c && !(c is Transform)) CopiaCampos(c, (Component)par.Value, mapa);
            copia.activo = go.activo;
            Sincroniza(copia);
            return mapa[original];
        }

        static GameObject CopiaArbol(GameObject o, Transform padre, Dictionary<Object, Object> mapa)
        {
            var n = new GameObject(o.name, o.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            n.activo = padre != null && o.activo;
            n.tag = o.tag;
            if (padre != null) { n.transform.padre = padre; padre.hijos.Add(n.transform); }
            n.despachado = n.EnJerarquia;
            n.transform.localPosition = o.transform.localPosition;
            n.transform.localRotation = o.transform.localRotation;
            n.transform.localScale = o.transform.localScale;
            if (o.transform is RectTransform r) ((RectTransform)n.transform).sizeDelta = r.sizeDelta;
            mapa[o] = n; mapa[o.transform] = n.transform;
            foreach (Component c in o.componentes.Skip(1)) mapa[c] = n.AddComponent(c.GetType());
            foreach (Transform h in o.transform.hijos) CopiaArbol(h.gameObject, n.transform, mapa);
            return n;
        }

        static IEnumerable<FieldInfo> Serializados(Type tipo)
        {
            // Read-only instance fields are copied here too, unlike Unity, whose serializer skips
            // readonly fields; so in a copy such a field holds the original's value rather than
            // the one its initializer gives.
            for (Type t = tipo; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static void CopiaCampos(object de, object a, Dictionary<Object, Object> mapa)
        {
            if (de is Behaviour b) ((Behaviour)a).enabled = b.enabled;
            foreach (FieldInfo f in Serializados(de.GetType()))
            {
                object v = CopiaValor(f.GetValue(de), mapa);
                if (v != NoSerializado) f.SetValue(a, v);
            }
        }

        static readonly object NoSerializado = new object();

        static object CopiaValor(object v, Dictionary<Object, Object> mapa)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return mapa.TryGetValue(o, out Object n) ? n : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopiaValor(a.GetValue(i), mapa), i);
                    return na;
                case System.Collections.IList l when v.GetType().IsGenericType:
                    var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(CopiaValor(x, mapa));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (!t.IsSerializable) return NoSerializado;
            object copia = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopiaCampos(v, copia, mapa);
            return copia;
        }
    }
}
