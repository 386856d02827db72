// Small working replacement for NGUI's input and event classes that the game calls: UICamera (with
// a host-facing way to touch an object at a screen point, sending OnPress, OnDrag and OnClick as
// NGUI's input does), UIEventListener, EventDelegate, UIButton, UISlider, BetterList, NGUITools and
// Localization.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size;
    public void Add(T x) { if (size == buffer.Length) Array.Resize(ref buffer, size * 2); buffer[size++] = x; }
    public void Remove(T x)
    {
        int i = Array.IndexOf(buffer, x, 0, size);
        if (i < 0) return;
        Array.Copy(buffer, i + 1, buffer, i, size - i - 1);
        buffer[--size] = default;
    }
}

public class UICamera : MonoBehaviour
{
    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public static UICamera current;
    public static Camera currentCamera;
    public static Vector2 lastEventPosition;

    static GameObject pulsado;
    static Vector2 inicioPulsacion;


    void OnEnable() => list.Add(this);
    void OnDisable() => list.Remove(this);

    internal static void Reinicia() { list = new BetterList<UICamera>(); current = null; currentCamera = null; pulsado = null; lastEventPosition = Vector2.zero; }

    static void Evento(GameObject go, Vector2 pos, string mensaje, object valor = null)
    {
        if (list.size > 0) { current = list.buffer[0]; currentCamera = current.GetComponent<Camera>(); }
        lastEventPosition = pos;
        if (go) go.SendMessage(mensaje, valor);
    }

    /// <summary>A finger goes down on go at a screen point and stays: OnPress(true), then OnDrag each frame.</summary>
    public static void Pulsa(GameObject go, Vector2 pos)
    {
        pulsado = go; inicioPulsacion = pos;
        Evento(go, pos, "OnPress", true);
    }

    /// <summary>The finger moves to another screen point.</summary>
    public static void Mueve(Vector2 pos) => lastEventPosition = pos;

    /// <summary>The finger lifts: OnPress(false), and OnClick when it did not move away.</summary>
    public static void Suelta()
    {
        GameObject go = pulsado;
        pulsado = null;
        Evento(go, lastEventPosition, "OnPress", false);
        Vector2 movido = lastEventPosition - inicioPulsacion;
        if (movido.x * movido.x + movido.y * movido.y < 100f)
            Evento(go, lastEventPosition, "OnClick");
    }

    /// <summary>Touches and releases go where it stands on screen.</summary>
    public static void Toca(GameObject go)
    {
        Camera c = list.size > 0 ? list.buffer[0].GetComponent<Camera>() : Camera.main;
        Vector2 pos = c != null ? (Vector2)c.WorldToScreenPoint(go.transform.position) : Vector2.zero;
        Pulsa(go, pos);
        Suelta();
    }

    void Update()
    {
        if (pulsado && list.size > 0 && list.buffer[0] == this) Evento(pulsado, lastEventPosition, "OnDrag", Vector2.zero);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

    void OnClick() => onClick?.Invoke(gameObject);
}

/// <summary>A call to a delegate, or to a named method of a component as the inspector wires one.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback llamada;

    public EventDelegate(Callback llamada) { this.llamada = llamada; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (llamada != null) { llamada(); return; }
        if (!target || string.IsNullOrEmpty(methodName)) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        m?.Invoke(target, null);
    }

    public static void Execute(List<EventDelegate> lista)
    {
        if (lista == null) return;
        foreach (EventDelegate d in lista.ToArray()) d.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> lista, Callback llamada)
    {
        var d = new EventDelegate(llamada);
        lista.Add(d);
        return d;
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] float valor = 1f;

    /// <summary>Setting a new value runs the onChange delegates.</summary>
    public float value
    {
        get => valor;
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == valor) return;
            valor = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, at its local origin.</summary>
    public static GameObject AddChild(GameObject padre, GameObject prefab)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(padre.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>Both ends included.</summary>
    public static int RandomRange(int min, int max) => min == max ? min : UnityEngine.Random.Range(min, max + 1);

    /// <summary>Sizes the box collider to the widget on its object.</summary>
    public static void UpdateWidgetCollider(BoxCollider caja, bool consideraInactivos)
    {
        UIWidget w = caja.GetComponent<UIWidget>();
        if (w == null) return;
        caja.center = Vector3.zero;
        caja.size = new Vector3(w.width, w.height, 0);
    }
}

public static class Localization
{
    public static string language = "English";
}
