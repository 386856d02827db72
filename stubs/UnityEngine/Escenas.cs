// Stand-in for UnityEngine.SceneManagement: the scenes are the host's build list (Host.AgregaEscena);
// loading one destroys what DontDestroyOnLoad did not keep and builds the new one at the end of the
// frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex >= 0 && buildIndex < Host.Escenas.Count ? Host.Escenas[buildIndex].nombre : "";
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.escenaActiva };
        static int Indice(string nombre) => Host.Escenas.FindIndex(e => e.nombre == nombre);

        public static void LoadScene(string nombre) => LoadScene(Indice(nombre));
        public static void LoadScene(int i)
        {
            if (i < 0 || i >= Host.Escenas.Count) { Debug.LogError("Scene " + i + " couldn't be loaded: it is not in the build list"); return; }
            Host.escenaPendiente = i;
        }

        /// <summary>Its progress rises over a few frames; then the scene loads and it is done.</summary>
        public static AsyncOperation LoadSceneAsync(string nombre)
        {
            int i = Indice(nombre);
            if (i < 0) { Debug.LogError("Scene '" + nombre + "' couldn't be loaded: it is not in the build list"); return null; }
            Host.cargaPendiente = new AsyncOperation();
            Host.escenaPendienteAsync = i;
            return Host.cargaPendiente;
        }

        internal static void AvanzaCargas()
        {
            AsyncOperation a = Host.cargaPendiente;
            if (a == null) return;
            a.progress = Math.Min(0.9f, a.progress + 0.3f);
            if (a.progress >= 0.9f && a.allowSceneActivation)
            {
                Host.cargaPendiente = null;
                Host.CargaEscena(Host.escenaPendienteAsync);
                a.progress = 1f;
                a.isDone = true;
            }
        }
    }
}
