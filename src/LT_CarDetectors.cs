using UnityEngine;

/// <summary>
/// The detectors attached to a training car, referenced by LT_TariningCar.carDetectors.
/// </summary>
public class LT_CarDetectors : MonoBehaviour
{
}
