using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// slider is hidden and taken from the Slider beside it when the component wakes.
/// </summary>
[RequireComponent(typeof(Slider))]
public class ODS_Slider : MonoBehaviour
{
    [HideInInspector]
    public Slider slider;
    public bool TurnBackSlider;
    public float TurnBackValue;
    //=================================================//跳转
    public List<float> JumpValues;

    private void Awake()
    {
        slider = GetComponent<Slider>();
    }

    /// <summary>
    /// 切换到by some
    /// </summary>
    public void JumpValueTo(int Index_jump)
    {
        // Indexes outside JumpValues are ignored, not clamped.
        if (Index_jump >= 0 && Index_jump < JumpValues.Count)
        {
            slider.value = JumpValues[Index_jump];
        }
    }
}
