using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a fresh launch of the game: an empty engine, the game's statics
/// reloaded and PlayerPrefs in a folder of its own.</summary>
public abstract class Entorno : IDisposable
{
    protected readonly StringWriter salida = new StringWriter();
    readonly TextWriter consola = Console.Out;

    protected Entorno()
    {
        Host.RutaDatos = Path.Combine(Path.GetTempPath(), "carreracoches-" + Guid.NewGuid().ToString("N"));
        Host.Reinicia(typeof(QSM).Assembly);
        UnityEngine.Random.InitState(7);
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Console.SetOut(salida);
    }

    /// <summary>Launches the start's race scene.</summary>
    protected static void LanzaCarrera()
    {
        EscenaCarrera.Registra();
        Host.Inicia(EscenaCarrera.Nombre);
    }

    /// <summary>The game quits and launches again on the same phone: PlayerPrefs are saved, then read
    /// again from disk.</summary>
    protected static void Relanza()
    {
        Application.Quit();
        Host.Reinicia(typeof(QSM).Assembly);
        LanzaCarrera();
    }

    protected static T Busca<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

    protected static GameObject Objeto(string nombre, Transform padre = null)
    {
        var go = new GameObject(nombre);
        if (padre != null) go.transform.SetParent(padre, false);
        return go;
    }

    /// <summary>A component on an inactive object, to wire before it is activated.</summary>
    protected static T Con<T>(string nombre = "Objeto", Transform padre = null) where T : Component
    {
        GameObject go = Objeto(nombre, padre);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public virtual void Dispose()
    {
        Console.SetOut(consola);
        if (Directory.Exists(Host.RutaDatos)) Directory.Delete(Host.RutaDatos, true);
        Assert.Empty(Host.Errores);
    }
}
