using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Brake zones are used for AI vehicles. AI drivers slow down their vehicle based on attached target speed value.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/RCC AI Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {
    /// <summary>
    /// Each entry needs a BoxCollider, since its size sets the shape of the gizmo.
    /// </summary>
    public List<Transform> brakeZones = new List<Transform>();     // All brake zone transforms.

    private void OnDrawGizmos() {

        for (int i = 0; i < brakeZones.Count; i++) {

            // Drawing in the zone's local space makes the cube follow the zone's position,
            // rotation and scale.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1f, 0f, 0f, .25f);
            Vector3 gizmoSize = brakeZones[i].GetComponent<BoxCollider>().size;
            Gizmos.DrawCube(Vector3.zero, gizmoSize);

        }

    }

}
