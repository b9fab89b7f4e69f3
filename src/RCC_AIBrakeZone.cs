using UnityEngine;

/// <summary>
/// Brake zones are used for AI vehicles. AI drivers slow down their vehicle based on attached target speed value.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/RCC AI Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    /// <summary>
    /// Speed the AI slows to inside this zone, in the same units as the AI's speed reading.
    /// </summary>
    public float targetSpeed = 50f;    // Target brake speed.
    
}
