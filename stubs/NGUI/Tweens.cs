// Small working replacement for NGUI's tweens that the game calls: UITweener (delay, duration,
// method curves, style Once ending the tween and sending callWhenFinished to eventReceiver,
// ResetToBeginning) with TweenScale, TweenAlpha, TweenColor, TweenPosition and TweenRotation.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// This stub has only these three methods and the Once style; NGUI's tweener also has EaseIn
    /// and bounce methods, plus Loop and PingPong styles.
    /// </summary>
    public enum Method { Linear, EaseOut, EaseInOut }
    public enum Style { Once }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay, duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    [NonSerialized] bool empezado;
    [NonSerialized] float inicio, factor;

    void Update()
    {
        if (!empezado) { empezado = true; inicio = Time.time + delay; }
        if (Time.time < inicio) return;
        factor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (factor >= 1f)
        {
            factor = 1f;
            Sample(factor, true);
            enabled = false;
            // When NGUI's tweener finishes, it also runs its onFinished delegate list; this stub
            // sends only the eventReceiver message.
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
        }
        else Sample(factor, false);
    }

    public void Sample(float f, bool terminado)
    {
        float v = Mathf.Clamp01(f);
        switch (method)
        {
            case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
            case Method.EaseInOut: v = v - Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI); break;
        }
        OnUpdate(v, terminado);
    }

    /// <summary>Goes back to the start value, to play again from there when enabled.</summary>
    public void ResetToBeginning()
    {
        empezado = false;
        factor = 0f;
        Sample(factor, false);
    }

    protected abstract void OnUpdate(float v, bool terminado);

    protected static T Begin<T>(GameObject go, float duracion) where T : UITweener
    {
        T t = go.GetComponent<T>() ?? go.AddComponent<T>();
        t.empezado = false; t.factor = 0f;
        t.duration = duracion; t.delay = 0f;
        t.style = Style.Once;
        t.eventReceiver = null; t.callWhenFinished = null;
        t.enabled = true;
        return t;
    }

    protected static T Termina<T>(T t) where T : UITweener
    {
        if (t.duration <= 0f) { t.Sample(1f, true); t.enabled = false; }
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float v, bool terminado) => transform.localScale = from * (1f - v) + to * v;
    public static TweenScale Begin(GameObject go, float duracion, Vector3 escala)
    {
        TweenScale t = Begin<TweenScale>(go, duracion);
        t.from = go.transform.localScale; t.to = escala;
        return Termina(t);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float v, bool terminado) => transform.localPosition = from * (1f - v) + to * v;
    public static TweenPosition Begin(GameObject go, float duracion, Vector3 posicion)
    {
        TweenPosition t = Begin<TweenPosition>(go, duracion);
        t.from = go.transform.localPosition; t.to = posicion;
        return Termina(t);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float v, bool terminado) => transform.localRotation = Quaternion.Euler(from * (1f - v) + to * v);
    public static TweenRotation Begin(GameObject go, float duracion, Quaternion rotacion)
    {
        TweenRotation t = Begin<TweenRotation>(go, duracion);
        t.from = go.transform.localEulerAngles; t.to = rotacion.eulerAngles;
        return Termina(t);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    UIRect Rect => GetComponent<UIRect>();
    protected override void OnUpdate(float v, bool terminado) { if (Rect != null) Rect.alpha = Mathf.Lerp(from, to, v); }
    public static TweenAlpha Begin(GameObject go, float duracion, float alpha) => Begin(go, duracion, alpha, 0f);
    public static TweenAlpha Begin(GameObject go, float duracion, float alpha, float retraso)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duracion);
        t.from = t.Rect != null ? t.Rect.alpha : 1f; t.to = alpha; t.delay = retraso;
        return Termina(t);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    UIWidget Widget => GetComponent<UIWidget>();
    protected override void OnUpdate(float v, bool terminado) { if (Widget != null) Widget.color = Color.Lerp(from, to, v); }
    public static TweenColor Begin(GameObject go, float duracion, Color color)
    {
        TweenColor t = Begin<TweenColor>(go, duracion);
        t.from = t.Widget != null ? t.Widget.color : Color.white; t.to = color;
        return Termina(t);
    }
}
