// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame and AsyncOperation. Host resumes them each frame.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour duenio;
        internal string nombre;
        internal IEnumerator rutina;
        internal bool terminada;
        object espera;
        int cuadroEspera;
        float finEspera;

        /// <summary>Whether what it waits on lets it go on at this point of the frame.</summary>
        internal bool Lista(bool finDeCuadro)
        {
            if (terminada) return false;
            switch (espera)
            {
                case WaitForEndOfFrame _: return finDeCuadro;
                case Coroutine c: return c.terminada;
                case AsyncOperation a: return a.isDone;
                case WaitForSeconds _: return !finDeCuadro && Time.frameCount > cuadroEspera && Time.time >= finEspera;
                default: return !finDeCuadro && Time.frameCount > cuadroEspera;
            }
        }

        internal void Avanza()
        {
            bool sigue = false;
            Host.Protegido(() => sigue = rutina.MoveNext());
            if (!sigue || terminada) { terminada = true; return; }
            espera = rutina.Current;
            cuadroEspera = Time.frameCount;
            if (espera is WaitForSeconds w) finEspera = Time.time + w.segundos;
            else if (espera is IEnumerator anidada) espera = duenio.StartCoroutine(anidada);
        }
    }
}
