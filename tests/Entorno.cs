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
        Console.SetOut(salida);
    }

    /// <summary>A new launch of the game on the same phone: PlayerPrefs are read again from disk.</summary>
    protected static void Relanza() => Host.Reinicia(typeof(QSM).Assembly);

    protected static GameObject Objeto(string nombre, Transform padre = null)
    {
        var go = new GameObject(nombre);
        if (padre != null) go.transform.SetParent(padre, false);
        return go;
    }

    public virtual void Dispose()
    {
        Console.SetOut(consola);
        Assert.Empty(Host.Errores);
    }
}
