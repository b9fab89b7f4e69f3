// Stand-in for Unity's UI components (UnityEngine.UI) and events (UnityEngine.Events).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        [SerializeField]
        string m_Text = "";
        public Color color;

        /// <summary>Reads null back as "", as Unity's Text does.</summary>
        public string text
        {
            get { return m_Text ?? ""; }
            set { m_Text = value; }
        }
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        [SerializeField]
        float m_Value;

        public float value
        {
            get { return m_Value; }
            // This stub only clamps, unlike Unity's Slider, which also rounds when wholeNumbers is
            // set and raises onValueChanged.
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
