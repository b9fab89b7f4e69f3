/*
 * Holds a snapshot of one car's state, greyed out in the Odin inspector: engine and neutral flags,
 * gear, pedal, steer and other input levels, speed, engine RPM, headlight beams and indicator
 * mode. ODS_CustomInput_UI reads the engine flag, speed, lights and indicator mode from it each
 * frame for its switches and assist.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class CarCondition
{
    [ReadOnly]
    public bool Engine;
    [ReadOnly]
    public bool NGear;
    [ReadOnly]
    public int R_CurrentGear;              // 当前的档位
    [ReadOnly]
    public float R_gasInput;               //油门开度
    [ReadOnly]
    public float R_brakeInput;             //刹车开度
    [ReadOnly]
    public float R_steerInput;             // 方向盘的开度
    [ReadOnly]
    public float R_clutchInput;            // 离合器
    [ReadOnly]
    public float R_handbrakeInput;         // 手刹
    [ReadOnly]
    public float R_boostInput;             // 氮气
    [ReadOnly]
    public float R_idleInput;              // 怠速
    [ReadOnly]
    public float R_fuelInput;              // 油剂表
    [ReadOnly]
    public float R_Speed;      		// 车速
    [ReadOnly]
    public float R_Engine_RPM;    	    // 引擎转速
    [Header("Light")]
    [ReadOnly]
    public bool lowBeamHeadLightsOn;      // 近光灯
    [ReadOnly]
    public bool highBeamHeadLightsOn;     // 远光灯
    [ReadOnly]
    public RCC_CarControllerV3.IndicatorsOn indicatorsOn;  // 转向灯和双闪
}
