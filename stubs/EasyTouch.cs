// Stand-in for EasyTouch and EasyTouch Controls: a touch device and on-screen joysticks that the host sets.
using System.Collections.Generic;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public enum EvtType
        {
            None,
            On_TouchUp
        }

        /// <summary>Never null: its type is On_TouchUp in the frame a touch is released, None otherwise.</summary>
        public static readonly Gesture current = new Gesture();
    }

    public class Gesture
    {
        public EasyTouch.EvtType type;
    }
}

/// <summary>The on-screen joysticks' axes, held by the host.</summary>
public static class ETCInput
{
    public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float v) ? v : 0;
}
