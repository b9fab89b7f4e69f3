/*
 * Driving inputs shared between ODS_CustomInput_UI and the training car. The Range attributes
 * limit only inspector sliders, and HandBreak starts engaged.
 */
using UnityEngine;

[System.Serializable]
public class ODS_Input
{
    [Range(-1, 1)]
    public float Horizontal;
    [Range(-1, 1)]
    public float Vertical;
    [Range(-1, 1)]
    public float Steer;
    [Range(0, 1)]
    public float Clutch;
    [Range(0, 1)]
    public float Break;
    [Range(0, 1)]
    public float Boost;
    [Range(0, 1)]
    public float Idle;
    [Range(0, 1)]
    public float Gas;
    public bool BoostBool = false;
    public bool HandBreak = true;
}
