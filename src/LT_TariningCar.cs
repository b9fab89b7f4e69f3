/*
 * Wraps the controller on the same object as a training car. Awake gives the controller its input
 * source. Update copies the controller's gear, pedal, speed, rpm and light state into carCondition
 * every frame and turns the active camera group's pivots from ETCInput screen axes. FreezeCar and
 * ActiveCar switch the controller, this component and both camera parents off and on together, so
 * a frozen car neither updates carCondition nor turns cameras. CamIndex picks the current entry of
 * CamGroups.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;
using Michsky.UI.ModernUIPack;
using Cinemachine;

/// <summary>
/// Makes sure the GetComponent call in Awake finds a controller.
/// </summary>
[RequireComponent(typeof(RCC_CarControllerV3))]
public class LT_TariningCar : MonoBehaviour
{

    [Title("车辆基本信息")]
    [ReadOnly]
    public RCC_CarControllerV3 carController;
    public Sprite CarImage;
    public string CarName;
    public string CarInfor;

    public float Length;
    public float Width;
    public float WheelBase;
    public bool AutoGear;
    public bool NGearAtFirst = true;
    public bool StartEngineAtFirst;
    public bool Useble;

    [Title("车辆运行参数")]
    public CarCondition carCondition;

    Rigidbody Rig;

    [Title("基本组件")]
    public ODS_Input CustomInput;

    [Header("方向盘")]
    public List<Transform> SteerWheels;

    public LT_CarDetectors carDetectors;

    [Title("Cam")]
    public CinemachineFreeLook FreeLookCam;
    public CinemachineVirtualCamera InsideCam;
    public GameObject Cam_Parent;
    public GameObject VCam_Parent;

    /// <summary>
    /// RotateCam indexes this list with CamIndex every frame, so the list must contain that index
    /// while the car is enabled.
    /// </summary>
    public List<CamGroup> CamGroups;

    /// <summary>
    /// MinAndMaxRT_X limits the yaw of CamRotateCenter_Y, which is driven by the X axis.
    /// MinAndMaxRT_Y limits the pitch of CamRotateCenter_X, which is driven by the Y axis. Both
    /// ranges are in degrees and pass through LimitRotate.
    /// </summary>
    [System.Serializable]
    public class CamGroup
    {
        public GameObject VCam;
        public Transform CamPosition;
        public Transform CamRotateCenter_Y;
        public Transform CamRotateCenter_X;


        public float Sensitivity_X = 1f;
        public Vector2 MinAndMaxRT_X=new Vector2(-90f,90f);
        public float Sensitivity_Y = 1f;
        public Vector2 MinAndMaxRT_Y = new Vector2(-90f, 90f);
    }

    public Camera LeftViewMirror;
    public Camera LeftMirror;
    public Camera RightViewMirror;
    public Camera RightMirror;
    public Camera TopView;

    public Transform CarCam;

    public int CamIndex;

    public List<Transform> Mirrors;

    [ReadOnly]
    public float X;
    [ReadOnly]
    public float Y;

    public bool TestBool;


    private void Awake()
    {
        carController = GetComponent<RCC_CarControllerV3>();
        Rig = GetComponent<Rigidbody>();
        carController.CustomInput = CustomInput;
    }

    /// <summary>
    /// With NGearAtFirst, the car is set to gear 0 and then neutral. The active camera's pivots are
    /// also zeroed.
    /// </summary>
    void Start()
    {
        if (NGearAtFirst)
        {
            Gear_Change(0);
            NGear_Open();
        }

        OppeOneCam(CamIndex);

    }

    /// <summary>
    /// Only runs while this component is enabled, and FreezeCar disables it, so carCondition stops
    /// changing while the car is frozen.
    /// </summary>
    void Update()
    {
        if (carController)
        {
            carController.automaticGear = AutoGear;
            carCondition.Engine = carController.engineRunning;
            carCondition.NGear = carController.NGear;

            carCondition.R_CurrentGear = carController.currentGear;
            carCondition.R_gasInput = carController.gasInput;

            carCondition.R_brakeInput = carController.brakeInput;
            carCondition.R_steerInput = carController.steerInput;
            carCondition.R_clutchInput = carController.clutchInput;
            carCondition.R_handbrakeInput = carController.handbrakeInput;
            carCondition.R_boostInput = carController.boostInput;
            carCondition.R_idleInput = carController.idleInput;
            carCondition.R_fuelInput = carController.fuelInput;
            carCondition.R_Speed = carController.speed;
            carCondition.R_Engine_RPM = carController.engineRPM;
            carCondition.lowBeamHeadLightsOn = carController.lowBeamHeadLightsOn;
            carCondition.highBeamHeadLightsOn = carController.highBeamHeadLightsOn;
            carCondition.indicatorsOn = carController.indicatorsOn;


        }

      



        RotateCam();

        // The velocity is scaled by 100 so the ray is easy to see in the Scene view.
        Debug.DrawRay(this.transform.position,Rig.velocity*100,Color.yellow);
    }

    private void LateUpdate()
    {

    }
    [Button]
    public void ResetCar()
    {
        if (carController)
        {
            carController.speed = 0;
            carController.rigid.velocity = Vector3.zero;
            
            CustomInput.HandBreak = true;
            KillEngine();
            NGear_Open();
            
            OppeOneCam(0);
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    /// <summary>
    /// Stops the engine before the controller is disabled, then clears velocity and closes the
    /// cameras. ActiveCar undoes only the enabling and the cameras, so the engine stays off.
    /// </summary>
    public void FreezeCar()
    {
        KillEngine();
        carController.enabled = false;
        enabled = false;
        Rig.velocity = Vector3.zero;
        CloseAllCam();
    }

    public void ActiveCar()
    {
        carController.enabled = true;
        enabled = true;
        OppenAllCam();
    }

    [Button]
    public void StartEngine()
    {
        if (carController)
        {
            carController.StartEngine();
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void KillEngine()
    {
        if (carController)
        {
            carController.KillEngine();
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void SwitchEngine()
    {
        if (carController)
        {
            carController.KillOrStartEngine();
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void SwitchNGear()
    {
        if (carController)
        {
            carController.NGear = !carController.NGear;
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void NGear_Open()
    {
        if (carController)
        {
            carController.NGear = true;
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void NGear_Close()
    {
        if (carController)
        {
            carController.NGear = false;
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void Gear_UP()
    {
        if (carController)
        {
            carController.GearShiftUp();
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void Gear_Down()
    {
        if (carController)
        {
            carController.GearShiftDown();
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void Gear_Change(int Gear)
    {
        if (carController)
        {
            carController.ChangeGear(Gear);
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void Indicator_Switch(RCC_CarControllerV3.IndicatorsOn indicatorsOn)
    {
        if (carController)
        {
            carController.indicatorsOn = indicatorsOn;
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    [Button]
    public void SwitchHeadLights_No_Low_High(int i)
    {
        if (carController)
        {
            switch (i)
            {
                case 0:
                    carController.highBeamHeadLightsOn = false;
                    carController.lowBeamHeadLightsOn = false;
                    break;
                case 1:
                    carController.highBeamHeadLightsOn = false;
                    carController.lowBeamHeadLightsOn = true;
                    break;
                case 2:
                    carController.highBeamHeadLightsOn = true;
                    carController.lowBeamHeadLightsOn = false;
                    break;
                default:

                    break;
            }
        }
        else
        {
            Debug.Log("no Car");
        }
    }

    /// <summary>
    /// Clamps a 0 to 360 euler angle to a range given as a negative Min and a positive max. Angles
    /// outside the band from max to Min+360 pass through. Inside that band, the angle snaps to the
    /// nearer edge. For -90 and 90, midValue is 180: 45 and 300 are kept, 120 becomes 90 and 200
    /// becomes 270, which is -90.
    /// </summary>
    float LimitRotate(float TargetEulerAngles, float Min, float max)
    {
        float midValue = (Min + max + 360) / 2f;
       if(TargetEulerAngles < max|| TargetEulerAngles > Min + 360)
       {
            return TargetEulerAngles;
       }
       else
       {
            if (TargetEulerAngles > midValue)
            {
                return Min+360;
            }
            else
            {
                return max;
            }
       }
    }

    float LimitRotate(float TargetEulerAngles, Vector2 Range)
    {
        return LimitRotate(TargetEulerAngles, Range.x,Range.y);
    }
    /// <summary>
    /// Rotates first, then writes the clamped angle back. For the yaw pivot the write also sets
    /// local x and z to 0; for the pitch pivot it sets local y and z to 0. Rotating around
    /// Vector3.left means a positive Y input turns the pivot by a negative angle about its local x
    /// axis.
    /// </summary>
    void RotateCam()
    {
        X = ETCInput.GetAxis("ScreenX");
        Y = ETCInput.GetAxis("ScreenY");
        if (CamGroups[CamIndex].CamRotateCenter_Y)
        {
            CamGroups[CamIndex].CamRotateCenter_Y.Rotate(Vector3.up * (X * CamGroups[CamIndex].Sensitivity_X), Space.World);
            CamGroups[CamIndex].CamRotateCenter_Y.localEulerAngles = new Vector3(0,LimitRotate(CamGroups[CamIndex].CamRotateCenter_Y.localEulerAngles.y,CamGroups[CamIndex].MinAndMaxRT_X) ,0);
        }

        if (CamGroups[CamIndex].CamRotateCenter_X)
        {
            CamGroups[CamIndex].CamRotateCenter_X.Rotate(Vector3.left * (Y * CamGroups[CamIndex].Sensitivity_Y), Space.Self);
            CamGroups[CamIndex].CamRotateCenter_X.localEulerAngles = new Vector3(LimitRotate(CamGroups[CamIndex].CamRotateCenter_X.localEulerAngles.x, CamGroups[CamIndex].MinAndMaxRT_Y), 0,0);

        }
    }

    [Button]
    public void CloseAllCam()
    {
        Cam_Parent.SetActive(false);
        VCam_Parent.SetActive(false);
    }

    [Button]
    public void OppenAllCam()
    {
        Cam_Parent.SetActive(true);
        VCam_Parent.SetActive(true);
    }

    [Button]
    public void SwitchCarCam()
    {
        // Wraps around: with 3 groups, index 2 goes to 0.
        CamIndex++;
        if(CamIndex>=CamGroups.Count)
        {
            CamIndex-=CamGroups.Count;
        }
        OppeOneCam(CamIndex);
    }

    /// <summary>
    /// Indexes at or beyond the count are ignored. Only the chosen group's camera is turned off and
    /// on again, which for Cinemachine makes it the most recently activated virtual camera. Its
    /// pivots are zeroed, while the other groups' cameras keep their state.
    /// </summary>
    void OppeOneCam(int Index_cam)
    { 
        if(Index_cam<CamGroups.Count)
        {
            for (int i=0;i< CamGroups.Count;i++)
            {
                if(i== Index_cam)
                {
                    CamGroups[i].VCam.gameObject.SetActive(false);
                    CamGroups[i].VCam.gameObject.SetActive(true);
                    if (CamGroups[i].CamRotateCenter_Y)
                    {
                        CamGroups[i].CamRotateCenter_Y.localEulerAngles = Vector3.zero;
                    }

                    if (CamGroups[i].CamRotateCenter_X)
                    {
                        CamGroups[i].CamRotateCenter_X.localEulerAngles = Vector3.zero;
                    }
                }
            }
        }
    }

}
