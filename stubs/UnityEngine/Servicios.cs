// Stand-in for Unity's player services: Time, Input and KeyCode, Application, Screen, Debug,
// PlayerPrefs (kept in a file under Application.persistentDataPath), Resources (prefabs registered
// by the host, else files under Resources/ beside the build), Texture2D and SystemLanguage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        internal static int frameCount { get; private set; }
        public static float timeScale = 1f;
        internal static void Avanza(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime; timeSinceLevelLoad += deltaTime;
        }
        internal static void Reinicia() { time = deltaTime = unscaledTime = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
    }

    public enum KeyCode { None = 0, Escape = 27, F = 102 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode k) => Host.teclasAbajo.Contains(k);
        public static bool GetKeyUp(KeyCode k) => Host.teclasArriba.Contains(k);
    }

    public enum SystemLanguage { Basque = 1, Catalan = 3, English = 10, French = 14, German = 15, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// Fixed in this stub; Unity returns the bundle identifier from the player settings.
        /// </summary>
        public static string identifier => "com.ejemplo.carreracoches";
        public static string persistentDataPath => Host.RutaDatos;
        public static void Quit() { Host.SalidaPedida = true; PlayerPrefs.Save(); }
        /// <summary>The platform's handler stands outside; the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Abre " + url);
        /// <summary>From the machine's LANG, as the phone's settings give it.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("es")) return SystemLanguage.Spanish;
                if (lang.StartsWith("eu")) return SystemLanguage.Basque;
                if (lang.StartsWith("ca")) return SystemLanguage.Catalan;
                if (lang.StartsWith("fr")) return SystemLanguage.French;
                if (lang.StartsWith("de")) return SystemLanguage.German;
                return lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here; Unity reports the current screen or window size in pixels.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Debug
    {
        public static void Log(object m) => Console.WriteLine(m);
        /// <summary>
        /// The context object is ignored here; Unity uses it to highlight that object in the
        /// editor.
        /// </summary>
        public static void Log(object m, Object contexto) => Console.WriteLine(m);
        public static void LogWarning(object m) => Console.WriteLine("Aviso: " + m);
        public static void LogError(object m) => Console.WriteLine("Error: " + m);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> valores;
        static string Archivo => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Valores
        {
            get
            {
                if (valores == null)
                    valores = File.Exists(Archivo) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Archivo)) : new Dictionary<string, JsonElement>();
                return valores;
            }
        }
        internal static void Reinicia() => valores = null;
        public static bool HasKey(string k) => Valores.ContainsKey(k);
        public static void DeleteKey(string k) => Valores.Remove(k);
        public static int GetInt(string k, int porDefecto = 0) => Valores.TryGetValue(k, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : porDefecto;
        public static float GetFloat(string k, float porDefecto = 0f) => Valores.TryGetValue(k, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : porDefecto;
        public static void SetInt(string k, int v) => Valores[k] = JsonSerializer.SerializeToElement(v);
        public static void SetFloat(string k, float v) => Valores[k] = JsonSerializer.SerializeToElement(v + 0.0);
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Archivo, JsonSerializer.Serialize(Valores));
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> cargados = new Dictionary<string, Object>();
        internal static void Reinicia() => cargados = new Dictionary<string, Object>();
        static string Carpeta => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string ruta) => Load(ruta, typeof(Object));
        public static T Load<T>(string ruta) where T : Object => Load(ruta, typeof(T)) as T;

        /// <summary>A prefab that the host registered under that path; else a file under Resources/: a
        /// ScriptableObject from path.json, an AudioClip from path.wav, a Texture2D from path.png. Null
        /// when missing.</summary>
        public static Object Load(string ruta, Type tipo)
        {
            if (Host.Prefabs.TryGetValue(ruta, out GameObject prefab)) return tipo.IsInstanceOfType(prefab) ? prefab : null;
            if (cargados.TryGetValue(ruta, out Object hecho)) return tipo.IsInstanceOfType(hecho) ? hecho : null;
            string baseRuta = Path.Combine(Carpeta, ruta);
            Object o = null;
            if (File.Exists(baseRuta + ".json") && typeof(ScriptableObject).IsAssignableFrom(tipo))
            {
                o = ScriptableObject.CreateInstance(tipo);
                cargados[ruta] = o;
                using var doc = JsonDocument.Parse(File.ReadAllText(baseRuta + ".json"));
                Rellena(o, doc.RootElement);
            }
            else if (File.Exists(baseRuta + ".wav")) o = AudioClip.DeWav(Path.GetFileName(ruta), File.ReadAllBytes(baseRuta + ".wav"));
            else if (File.Exists(baseRuta + ".png")) o = DePng(File.ReadAllBytes(baseRuta + ".png"));
            if (o == null) return null;
            o.name = Path.GetFileName(ruta);
            cargados[ruta] = o;
            return tipo.IsInstanceOfType(o) ? o : null;
        }

        /// <summary>
        /// Only the size is read, as big-endian integers at bytes 16 to 23 of the PNG header; no
        /// pixels are loaded, unlike a texture loaded by Unity.
        /// </summary>
        static Texture2D DePng(byte[] b) =>
            new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);

        // Fields by name, as JsonUtility reads them; an object field holds the path of another resource.
        static void Rellena(object destino, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo f = destino.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(destino, Valor(f.FieldType, p.Value));
            }
        }

        static object Valor(Type t, JsonElement v)
        {
            if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Load(v.GetString(), t) : null;
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t.IsEnum) return Enum.ToObject(t, v.GetInt32());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) l.Add(Valor(t.GetGenericArguments()[0], e));
                return l;
            }
            object o = Activator.CreateInstance(t);
            Rellena(o, v);
            return o;
        }
    }
}
