// Stand-in for Unity's Camera (orthographic projection only), its immediate-mode GUI (which keeps
// what the last OnGUI pass drew, so a fader's alpha or a progress text can be read), and the
// ParticleSystem: its emission switch, and one play for its duration with a stop action.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Host.Objetos.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Ancho => orthographicSize * Screen.width * rect.width / (Screen.height * rect.height);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float u = (p.x / Screen.width - rect.x) / rect.width * 2f - 1f, v = (p.y / Screen.height - rect.y) / rect.height * 2f - 1f;
            Vector3 origen = transform.position + transform.rotation * new Vector3(u * Ancho, v * orthographicSize, 0);
            return new Ray(origen, transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float u = l.x / Ancho, v = l.y / orthographicSize;
            return new Vector3(((u + 1f) / 2f * rect.width + rect.x) * Screen.width, ((v + 1f) / 2f * rect.height + rect.y) * Screen.height, l.z);
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }
    public enum TextClipping { Overflow, Clip }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public bool stretchWidth, stretchHeight, wordWrap;
        public TextClipping clipping;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        /// <summary>One thing drawn in the last OnGUI pass: where, in what colour, and the texture or text.</summary>
        public class Dibujo { public Rect rect; public Color color; public Texture textura; public string texto; }

        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();
        public static List<Dibujo> Dibujado { get; private set; } = new List<Dibujo>();
        internal static void Limpia() { Dibujado = new List<Dibujo>(); color = Color.white; }

        public static void DrawTexture(Rect r, Texture t) => DrawTexture(r, t, ScaleMode.StretchToFill);
        public static void DrawTexture(Rect r, Texture t, ScaleMode modo) => Dibujado.Add(new Dibujo { rect = r, color = color, textura = t });
        public static void Label(Rect r, string texto) => Dibujado.Add(new Dibujo { rect = r, color = color, texto = texto });
    }

    public enum ParticleSystemStopAction { None, Disable }

    /// <summary>Plays once for its duration from when its object becomes active; then its stop
    /// action Disable turns the object off.</summary>
    public class ParticleSystem : Component
    {
        public bool emitiendo = true;
        internal float duracion = 5f, tiempo;
        internal ParticleSystemStopAction accionAlParar;
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        internal void Avanza(float dt)
        {
            if (tiempo >= duracion) return;
            tiempo += dt;
            if (tiempo >= duracion && accionAlParar == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
        }

        /// <summary>A view of its system: writing enabled writes through to it.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem sistema;
            internal EmissionModule(ParticleSystem s) { sistema = s; }
            public bool enabled { get => sistema.emitiendo; set => sistema.emitiendo = value; }
        }

        /// <summary>A view of its system: duration and stop action write through to it.</summary>
        public struct MainModule
        {
            readonly ParticleSystem sistema;
            internal MainModule(ParticleSystem s) { sistema = s; }
            public float duration { get => sistema.duracion; set => sistema.duracion = value; }
            public ParticleSystemStopAction stopAction { get => sistema.accionAlParar; set => sistema.accionAlParar = value; }
        }
    }
}
