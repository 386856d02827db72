// Small working replacement for the NGUI widgets that the game calls (global namespace, as NGUI's
// are): UIRect with its four anchors, UIWidget (colour, alpha, size), UISprite, UILabel, UITexture,
// UI2DSprite and UIPanel. Nothing is rendered; the values are kept.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f), rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f), topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public virtual float alpha { get; set; } = 1f;

    /// <summary>The anchors read their targets afresh at each update, so there is nothing to reset.</summary>
    public void ResetAnchors() { }

    /// <summary>Places each anchored side at its target's side (by relative) plus absolute, in the
    /// parent's space, and sizes the widget to fit.</summary>
    public void UpdateAnchors()
    {
        Vector3 p = transform.localPosition;
        Vector2 t = Tamano;
        float l = p.x - t.x / 2, r = p.x + t.x / 2, b = p.y - t.y / 2, a = p.y + t.y / 2;
        l = Lado(leftAnchor, true, l); r = Lado(rightAnchor, true, r);
        b = Lado(bottomAnchor, false, b); a = Lado(topAnchor, false, a);
        transform.localPosition = new Vector3((l + r) / 2, (b + a) / 2, p.z);
        Tamano = new Vector2(r - l, a - b);
    }

    float Lado(AnchorPoint ap, bool horizontal, float actual)
    {
        if (ap.target == null) return actual;
        UIRect otro = ap.target.GetComponent<UIRect>();
        Vector2 tam = otro != null ? otro.Tamano : Vector2.zero;
        Vector3 centro = transform.parent != null ? transform.parent.InverseTransformPoint(ap.target.position) : ap.target.position;
        float c = horizontal ? centro.x : centro.y, m = horizontal ? tam.x : tam.y;
        return c - m / 2 + m * ap.relative + ap.absolute;
    }

    internal virtual Vector2 Tamano { get => Vector2.zero; set { } }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public override float alpha { get => color.a; set => color.a = value; }
    public Vector2 localSize => new Vector2(width, height);
    internal override Vector2 Tamano
    {
        get => localSize;
        set { width = Mathf.RoundToInt(value.x); height = Mathf.RoundToInt(value.y); }
    }
}

public class UISprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

/// <summary>A panel covers the screen, in the units of a UI root of scale 1.</summary>
public class UIPanel : UIRect
{
    [SerializeField] float miAlpha = 1f;
    public override float alpha { get => miAlpha; set => miAlpha = value; }
    internal override Vector2 Tamano { get => new Vector2(Screen.width, Screen.height); set { } }
}
