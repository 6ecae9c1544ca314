// Stand-in for the Unity engine's UI, TextMeshPro and UnityEvent, which this machine can't run:
// they keep what the game sets; the host clicks a button through onClick.Invoke().
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The value always stays between minValue and maxValue, also when either is changed.
    /// </summary>
    public class Slider : Component
    {
        private float min;
        private float max = 1f;
        private float current;

        public float minValue
        {
            get => min;
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, min, max);
        }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }
}
