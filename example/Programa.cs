using System;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. It loads the race scene and plays it from commands read
/// on standard input, one a line; an optional first argument seeds Random.
/// </summary>
public static class Programa
{
    public static void Main(string[] args)
    {
        UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        EscenaCarrera.Registra();
        Host.Inicia(EscenaCarrera.Nombre);
        string linea;
        while (!Host.SalidaPedida && (linea = Console.ReadLine()) != null)
        {
            string salida = Partida.Ejecuta(linea);
            if (salida != null) Console.WriteLine(salida);
        }
        PlayerPrefs.Save();
    }
}
