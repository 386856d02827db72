// Stand-in for Unity's UI (UnityEngine.UI Button, Image, Slider) and UnityEngine.Events: listeners
// added and removed at run time, invoked on a click or on a change of value.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> oyentes = new List<UnityAction>();
        public void AddListener(UnityAction a) => oyentes.Add(a);
        public void RemoveListener(UnityAction a) => oyentes.Remove(a);
        public void RemoveAllListeners() => oyentes.Clear();
        public void Invoke() { foreach (UnityAction a in oyentes.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> oyentes = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => oyentes.Add(a);
        public void RemoveAllListeners() => oyentes.Clear();
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in oyentes.ToArray()) a(v); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        [SerializeField] float valor;
        /// <summary>Setting a new value fires onValueChanged.</summary>
        public float value
        {
            get => valor;
            set
            {
                // Only clamped here; Unity's Slider also rounds the value when wholeNumbers is
                // set, which this stub lacks.
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == valor) return;
                valor = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
