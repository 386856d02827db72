using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's hand on the phone: the typed commands of the start, each run against the scene that
/// is loaded.
/// </summary>
public static class Partida
{
    /// <summary>Runs one command line; returns what it prints, or null.</summary>
    public static string Ejecuta(string linea)
    {
        string[] p = linea.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return null;
        string arg = p.Length > 1 ? p[1].Trim() : "";
        float n = 0;
        if ((p[0] == "espera" || p[0] == "pulsa" || p[0] == "mueve") && !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out n))
            return "Número no válido: " + arg;
        switch (p[0])
        {
            case "espera": return Espera(n);
            case "pulsa": Pulsa(n); return null;
            case "mueve": UICamera.Mueve(new Vector2(n, EscenaCarrera.AlturaDedo)); return null;
            case "suelta": UICamera.Suelta(); return null;
            case "clic": return Clic(arg);
            case "tecla":
                if (!Enum.TryParse(arg, true, out KeyCode k)) return "Tecla desconocida: " + arg;
                Tecla(k); return null;
            default: return "Orden desconocida: " + p[0];
        }
    }

    /// <summary>Runs that many seconds of game time and tells how the race stands.</summary>
    public static string Espera(float segundos)
    {
        Host.Espera(segundos);
        return Estado();
    }

    public static string Estado()
    {
        CarreraCoches c = Busca<CarreraCoches>();
        if (c == null) return "sin escena";
        string que = c.TutoInicialGO.activeInHierarchy ? "tutorial"
            : c.ResultadoFinalGO.activeInHierarchy ? "resultado " + c.distanciaFinalL.text
            : "carrera";
        return string.Format(CultureInfo.InvariantCulture, "tiempo {0} distancia {1} daño {2:F2} velocidad {3:F0} {4}",
            c.tiempoDisponible.tiempoL.text, c.conducirCocheSC.distanciaL.text, c.cocheDamage.GetComponent<UISprite>().fillAmount,
            ConducirCoche.veloPlayer, que);
    }

    static T Busca<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

    /// <summary>A finger goes down on the driving area at screen x and stays.</summary>
    public static void Pulsa(float x)
    {
        ConducirCoche zona = Busca<ConducirCoche>();
        if (zona != null) UICamera.Pulsa(zona.gameObject, new Vector2(x, EscenaCarrera.AlturaDedo));
    }

    /// <summary>Touches and releases the active object of that name, a frame apart.</summary>
    public static string Clic(string nombre)
    {
        GameObject go = GameObject.Find(nombre);
        if (go == null) return "No hay " + nombre;
        UICamera.Toca(go);
        Host.Cuadro(1f / 60f);
        return null;
    }

    /// <summary>Presses and releases a key: down on one frame, up on the next.</summary>
    public static void Tecla(KeyCode k)
    {
        Host.PulsaTecla(k);
        Host.Cuadro(1f / 60f);
        Host.Cuadro(1f / 60f);
    }
}
