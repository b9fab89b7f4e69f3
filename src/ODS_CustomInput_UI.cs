/*
 * Turns on-screen sliders, buttons, keyboard keys, touch axes and the device gyroscope into
 * driving input for an LT_TariningCar, and shows the car's state back on switch buttons. Start
 * caches the car's ODS_Input and CarCondition and enables the gyro. Each Update sets automatic
 * gears from UseSimpleInput and reads the keys. It then runs either the one-axis simple controller
 * or the manual clutch, gear and pedal controller, followed by steering. Last it refreshes the
 * gear text, the switch visuals and the camera and mirror enables. The gear buttons keep
 * CurrentMyGear in step with the car.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ODS_CustomInput_UI : MonoBehaviour
{
    /// <summary>
    /// Filled from LT_GameManager.Instance in Start; ResetCar calls through it.
    /// </summary>
    [ReadOnly]
    public LT_GameManager manager;
    #region 要修改的输入部分

    /// <summary>
    /// Must be assigned before Start so that Input_Init can take its input and condition objects.
    /// </summary>
    public LT_TariningCar carController;
    [TitleAttribute("Input")]
    public ODS_Input CustomInput;
    public CarCondition carCondition;

    /// <summary>
    /// True selects the one-axis controller with automatic gears; false selects the manual clutch,
    /// gear and pedal controller. InputModeSwitch flips it.
    /// </summary>
    public bool UseSimpleInput;
    [Header("Simple")]
    public float KeyClutch = 0.03f;
    /// <summary>
    /// Scales simple-mode gas, so full forward gives a Gas input of 0.3.
    /// </summary>
    public float GasMulity = 0.3f;
    /// <summary>
    /// Direction held by the simple-mode buttons: 1 forward, -1 back, 0 released.
    /// </summary>
    public float V;

    [Header("Complex")]
    public Slider Clutch;            // 离合器----- 垂直轴 上升下降是切换档位 变成1在停 变成0是 让车运动  为0的时候没 0.1 划动 就不动改变档位
    public Slider Break;             //刹车开度
    public Slider Gas;           //油门开度

    [Header("Steer")]
    public bool UseGy = false;
    public Gyroscope GyroscopeInfo;
    public Slider GY_Slider;
    public Text GYMaxAngle_Text;
    public Text GYtext;
    [ReadOnly]
    public float GYMaxAngle = 25;
    public float GYMaxAngle_min = 15;
    public float GYMaxAngle_max = 40;   //maxAngle
    [ReadOnly]
    public Vector3 GyAngles;
    [ReadOnly]
    public float GYZeroAngle = 90;
    /// <summary>
    /// Dead zone: a combined steer value smaller than this in magnitude becomes 0.
    /// </summary>
    public float SteerThreshold = 0.1f;      //steer
    public List<Slider> ShowSteerSliders;       //steer slider show direction
    public List<RectTransform> SteerImages;       //steer images show direction

    public GameObject GY_X;
    public GameObject GY_Y;
    public GameObject GY_Z;

    [Header("Speed Gear ImportantSeting")]
    [ReadOnly]
    public bool NGear = true;
    public float ClutchThreshold = 0.6f;          //空挡临界值
    public float Min_Speed = 2;                   //直线时最慢速度   ClutchThreshold 时候的速度 在大多数情况
    public float Max_Speed = 7;  //直线时最块速度      速度为0时候 的速度
    public float ClutchThreshold_Break = 0.05f;  //超过临界值后刹车量的增加速度
    public float ClutchToGas_Multy = 0.01f;                //小于临界值后油门变化的倍率
    public float ClutchToBreak_Multy= 0.1f;                //小于临界值后刹车变化的倍率
    public bool TraingMode = true;       // 如果想要更接近真实 使用整个false       为true 时simple控制器会带挡位输入 为false时会 需要从自定义输入手动出入挡位状态

    /// <summary>
    /// Gear as tracked by this UI; only the gear buttons and ResetUI change it. It drives the gear
    /// text and picks the N/R assist path.
    /// </summary>
    public MyGear CurrentMyGear;

    /// <summary>
    /// Target speed from the most recent training-mode assist frame.
    /// </summary>
    public float RightSpeed;


    [TitleAttribute("UI")]
    public List<GameObject> UI_Active;
    public List<GameObject> UI_Unactive;
    [Header("cam")]
    public bool useLeftCamView = true;
    public bool useRightCamView = true;
    public bool useLiftMirror = true;
    public bool useRightMirror = true;
    public bool useTopCamView = true;

    #endregion

    [TitleAttribute("UI_OBJ")]
    public ODS_SwitchButton InputModeSwitch;

    public ODS_SwitchButton EngineSwitch_Simple;
    public ODS_SwitchButton HandBreakSwitch_Simple;

    public ODS_SwitchButton EngineSwitch;
    public ODS_SwitchButton HandBreakSwitch;
    public ODS_SwitchButton LeftLightSwitch;
    public ODS_SwitchButton RightLightSwitch;
    public ODS_SwitchButton DoubleLightSwitch;
    public ODS_SwitchButton LowLightSwitch;
    public ODS_SwitchButton HighLightSwitch;
    [Header("Set")]
    public ODS_SwitchButton UseLeftCamSwitch;
    public ODS_SwitchButton UseRightCamSwitch;
    public ODS_SwitchButton UseLeftMirrorSwitch;
    public ODS_SwitchButton UseRightMirrorSwitch;
    public ODS_SwitchButton UseTopCamSwitch;
    public ODS_SwitchButton UseGYSwitch;

    public Text CurrentGearText;
    void Start()
    {
        manager = LT_GameManager.Instance;
        Input_Init();

        // The gyro is enabled once here. ODS_SteerInput reads its attitude every frame, and
        // SwitchGY takes its z angle as the centre.
        GyroscopeInfo = Input.gyro;
        GyroscopeInfo.enabled = true;

        // The listener only flips the mode; the next Update pushes the new mode into the car and
        // back onto the switch graphic.
        InputModeSwitch.Click.AddListener(delegate() {
            UseSimpleInput = !UseSimpleInput;
        });
    }

    void Update()
    {
        // Both the RCC controller and the training car follow the input mode every frame, so a
        // mode change takes effect on the next frame.
        carController.carController.automaticGear = UseSimpleInput;
        carController.AutoGear = UseSimpleInput;
        // Keys are read in both modes. In simple mode the Clutch slider still moves, but the car's
        // clutch input is set to 0 right after.
        GetKeyBoradInput();
        if (UseSimpleInput)
        {
            // Simple mode calls NGear_Close and zeroes the clutch input every frame before it
            // writes gas and brake.
            carController.NGear_Close();
            carController.CustomInput.Clutch = 0;
            ODS_SimpleController();
        }
        else
        {
            ODS_GearSpeedController();
        }
        ODS_SteerInput();

        if (CurrentGearText)
        {
            CurrentGearText.text = CurrentMyGear.ToString();
            // Neutral overrides the gear name, because BT_EmptyGear sets NGear but leaves
            // CurrentMyGear at its last value.
            if (NGear)
                CurrentGearText.text = "空挡";
        }

        if (carController)
        {
            InputModeSwitch.GetSwitch(UseSimpleInput);
            EngineSwitch_Simple.GetSwitch(carController.carCondition.Engine);
            // Hand-brake switches show on while the hand brake is released, the inverse of
            // CustomInput.HandBreak.
            HandBreakSwitch_Simple.GetSwitch(!CustomInput.HandBreak);

            EngineSwitch.GetSwitch(carController.carCondition.Engine);
            HandBreakSwitch.GetSwitch(!CustomInput.HandBreak);
            // The left and right switches also show on for All, while the hazard switch shows on
            // only for All.
            LeftLightSwitch.GetSwitch(carController.carCondition.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left || carController.carCondition.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All);
            RightLightSwitch.GetSwitch(carController.carCondition.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right || carController.carCondition.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All);
            DoubleLightSwitch.GetSwitch(carController.carCondition.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All);
            LowLightSwitch.GetSwitch(carController.carCondition.lowBeamHeadLightsOn);
            HighLightSwitch.GetSwitch(carController.carCondition.highBeamHeadLightsOn);

            UseLeftCamSwitch.GetSwitch(useLeftCamView);
            UseLeftMirrorSwitch.GetSwitch(useLiftMirror);
            UseRightCamSwitch.GetSwitch(useRightCamView);
            UseRightMirrorSwitch.GetSwitch(useRightMirror);
            UseTopCamSwitch.GetSwitch(useTopCamView);
            UseGYSwitch.GetSwitch(UseGy);

            // Camera and mirror flags are applied to the car's components every frame, so the
            // toggle buttons below only need to flip the flags.
            carController.LeftViewMirror.enabled = useLeftCamView;
            carController.LeftMirror.enabled = useLiftMirror;
            carController.RightViewMirror.enabled = useRightCamView;
            carController.RightMirror.enabled = useRightMirror;
            carController.TopView.enabled = useTopCamView;
        }
    }
    private void LateUpdate()
    {
    
    }
    #region 输入前准备
    [Button]
    public void Input_Init()
    {
        // With no car assigned nothing is cached, and CustomInput and carCondition keep whatever
        // the inspector holds.
        if (carController)
        {
            GetCarController(carController);
            
        }
    }


    /// <summary>
    /// Points this UI at a car by taking references to its ODS_Input and CarCondition objects.
    /// </summary>
    public void GetCarController(LT_TariningCar TrainCar)
    {
        carController = TrainCar;
        CustomInput = carController.CustomInput;
        carCondition = carController.carCondition;
    }

    [Button]
    public void ResetUI()
    {
        Clutch.value = 0;
        Break.value = 0;
        Gas.value = 0;
        foreach (Slider o in ShowSteerSliders)
        {
            if(o)
                o.value = 0;
        }
        CurrentMyGear = MyGear.G1;
        foreach(GameObject o in UI_Active)
        {
            o.SetActive(true);
        }
        foreach (GameObject o in UI_Unactive)
        {
            o.SetActive(false);
        }
    }

    public void GetKeyBoradInput()
    {
        // The clutch moves only beyond a 0.1 dead zone; at 0.5 the slider drops by 0.015 per
        // frame.
        float VerticalAxis = Input.GetAxis("Vertical");
        if (Mathf.Abs(VerticalAxis) > 0.1)
        {
            Clutch.value -= KeyClutch * VerticalAxis;
        }
        // Space holds the hand brake from key down to key up. Shift and Control go through the
        // same gear handlers as the buttons.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            BT_HandBreak_Down();
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            BT_HandBreak_Up();
        }
        if (Input.GetKeyDown(KeyCode.LeftShift)||Input.GetKeyDown(KeyCode.RightShift))
        {
            BT_GearUp();
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
        {
            BT_GearDown();
        }
    }
    #endregion

    #region 具体输入转换
    void ODS_GearSpeedController()
    {
        if (carController)
        {
            #region 刹车部分
            // The raw Break slider first; training mode's assist below may replace it.
            carController.CustomInput.Break = Break.value;
            #endregion

            #region 挡位部分
            // Neutral is read from the RCC controller each frame. While it is set, the clutch
            // input is held at 1 and gas is not written.
            NGear = carController.carController.NGear;
            if (NGear)
            {
                CustomInput.Clutch = 1;
            }
            else
            {
                carController.CustomInput.Clutch = Clutch.value;
                // The speed assist applies only in N or R. Other gears pass the gas and brake
                // sliders straight through.
                if (CurrentMyGear == MyGear.N || CurrentMyGear == MyGear.R)
                {
                    if (TraingMode)           //如果测试模式 为真 解决无法放入入挡 和無法進入倒车的状态 容易失控所以这里要理查脱离两个控制器状态的集合
                    {

                        // The target speed falls linearly from Max_Speed at clutch 0 to Min_Speed
                        // at ClutchThreshold. With the defaults and clutch 0.3, RightSpeed = 2 + 5
                        // × 0.3 / 0.6 = 4.5.
                        float SpeedDifference = 0;
            
                        //判断是否超过临界值
                        if (Clutch.value > ClutchThreshold)
                        {
                            // Above the threshold, the brake input comes from the Gas slider plus
                            // ClutchThreshold_Break and replaces the Break slider value set above.
                            carController.CustomInput.Break = Gas.value + ClutchThreshold_Break ;
                        }
                        else
                        {
                            //根据当前所处的位置 以及最低值 和最高值来限制当前刹车值   相减本身为负值 于是在判断加号左侧刹车 右侧起步
                            RightSpeed = Min_Speed + (Max_Speed - Min_Speed)*(ClutchThreshold - Clutch.value)/ ClutchThreshold;
                            // Negative when the car is slower than the target. For R_Speed 3
                            // against 4.5 it is -1.5, so 1.5 × 0.01 = 0.015 is added to the gas.
                            SpeedDifference = carController.carCondition.R_Speed - RightSpeed;
                            if (carController.carCondition.R_Speed < RightSpeed)
                            {

                                carController.CustomInput.Gas = Gas.value + (-SpeedDifference * ClutchToGas_Multy);   //为正时 给油门
                            }
                            else
                            {
                                // Here SpeedDifference is zero or positive, so the brake rises
                                // with overspeed; being 2 over the target adds 0.2.
                                carController.CustomInput.Break = Break.value + (SpeedDifference * ClutchToBreak_Multy); //为负的时候下降
                            }
                        }
                    }
                    else                      //如果脱离了的话 那么就要为油门和刹车添加约束  而在simple模式下本身就有约束
                    {
                        carController.CustomInput.Gas = Gas.value;
                        carController.CustomInput.Break = Break.value;
                    }
                }
                else   //脱离档位的话 那么就会是完全手动的油门刹车
                {
                    carController.CustomInput.Gas = Gas.value;
                    carController.CustomInput.Break = Break.value;
                }
            }

            // Runs every manual frame, neutral included, where the clutch is 1. While the clutch
            // input is below ClutchThreshold, the RCC controller's gasInput is zeroed directly.
            if (CustomInput.Clutch < ClutchThreshold)
            {
                carController.carController.gasInput = 0;

            }                      //像左滑的时候踩死离合动态，如果油门开度处于零下 那么就解决了洛特斯认为油门没有停下来的问题，更重要是能够解决起步挡位的判定问题
            #endregion


            #region 舵机方向判定 
            // ODS_SteerInput runs after this in Update and sets these sliders again from the new
            // steer value.
            if (Mathf.Abs(carController.CustomInput.Steer) < 0.1f)
            {
                foreach (Slider o in ShowSteerSliders)
                {
                    if (o)
                        o.value = 0;
                }
            }
            #endregion
        }
    }

    void ODS_SimpleController()
    {
        // The buttons set V to -1, 0 or 1; the Vertical axis adds to it for this frame only.
        float VerticalInput = Mathf.Clamp(V + Input.GetAxis("Vertical"), -1, 1);
        // With V 1 and axis 0.5 the sum clamps to 1, giving Gas 0.3 and Break 0. With V -1 it
        // gives Gas -0.3 and Break 1.
        carController.CustomInput.Gas = VerticalInput * GasMulity;
        // Brake only applies when VerticalInput is negative, clamped to 0 to 1.
        carController.CustomInput.Break = Mathf.Clamp01(-VerticalInput);
    }

    void ODS_SteerInput()
    {
        // Attitude is read even with the gyro unused, so GyAngles holds the latest z for SwitchGY
        // to capture.
        GyAngles = GyroscopeInfo.attitude.eulerAngles;
        float SteerValue = 0;
        if (UseGy)
        {
            GY_Z.transform.localEulerAngles = new Vector3(0,0, GyAngles.z);
            if (GY_Slider)
            {
                // A slider value of 0.5 gives 15 + 25 × 0.5 = 27.5 degrees with the default
                // limits.
                GYMaxAngle = GYMaxAngle_min + (GYMaxAngle_max - GYMaxAngle_min) * GY_Slider.value;
                GYMaxAngle_Text.text = "陀螺仪最大角度" + GYMaxAngle;
            }
            // Tilting past GYMaxAngle from zero, either way across 0/360, gives full lock of plus or
            // minus 1; the sign is flipped so the steer direction matches the tilt.
            SteerValue += -Mathf.Clamp(Mathf.DeltaAngle(GYZeroAngle, GyAngles.z) / GYMaxAngle, -1, 1);
            if (GYtext)
            {
                GYtext.text = Mathf.DeltaAngle(GYZeroAngle, GyAngles.z).ToString();
            }
        }

        // The gyro value and both touch axes are summed, so inputs combine; for example 0.5 + 0.3
        // + 0 = 0.8.
        SteerValue += ETCInput.GetAxis("SteerAxis");
        SteerValue += ETCInput.GetAxis("SteerAxis2");

        // With the default 0.1, a sum of 0.05 becomes 0, while -0.12 passes unchanged.
        if (Mathf.Abs(SteerValue) < SteerThreshold)
        {
            SteerValue = 0;
        }

        carController.CustomInput.Steer = SteerValue;
        foreach (Slider o in ShowSteerSliders)
        {
            if (o)
                o.value = SteerValue;
        }
        foreach (RectTransform o in SteerImages)
        {
            if (o)
            {
                // Images turn 540 degrees per unit of steer. At 0.5 the z angle is -270, and at
                // -0.5 it is 630, which equals -90, so the two signs turn opposite ways.
                if (SteerValue > 0)
                    o.localEulerAngles = new Vector3(o.localEulerAngles.x, o.localEulerAngles.y, -SteerValue * 540);
                else
                    o.localEulerAngles = new Vector3(o.localEulerAngles.x, o.localEulerAngles.y, 360 - SteerValue * 540);
            }

        }
    }
    #endregion

    #region 按钮方法
    [Button]
    public void GoForwardUP()
    {
        V  = 0;
    }
    [Button]
    public void GoForwardDown()
    {
        // Both release handlers reset V to 0, so letting go of either button stops button-driven
        // simple-mode input.
        V = 1;
    }
    [Button]
    public void GoBackUP()
    {
        V = 0;
    }
    [Button]
    public void GoBackDown()
    {
        V = -1;
    }
    [Button]
    public void SwitchView()
    {
        carController.SwitchCarCam();
    }
    [Button]
    public void ResetCar()
    {
        manager.RestartCar();
    }
    [Button]
    public void BT_StartEngine()
    {
        carController.StartEngine();
    }
    [Button]
    public void BT_SwitchEngine()
    {
        carController.SwitchEngine();
    }
    [Button]
    public void BT_KillEngine()
    {
        carController.KillEngine();
    }
    [Button]
    public void BT_HandBreak_Down()
    {
        CustomInput.HandBreak = true;
    }
    [Button]
    public void BT_HandBreak_Up()
    {
        CustomInput.HandBreak = false;
    }
    [Button]
    public void BT_SwitchHandBreak()
    {
        CustomInput.HandBreak = !CustomInput.HandBreak;
    }
    [Button]
    public void SwitchCarCam()
    {
        if (carController)
        {
            carController.SwitchCarCam();
        }
    }
    [Button]
    public void BT_GearUp()
    {
        if (carController)
        {
            // From neutral, the first upshift closes neutral, records G1 and passes (int)MyGear.N
            // to Gear_Change. Otherwise it steps up one gear, stopping at G5.
            if (NGear)
            {
                carController.NGear_Close();
                CurrentMyGear = MyGear.G1;
                carController.Gear_Change((int)MyGear.N);
            }
            else
            {
                if (CurrentMyGear < MyGear.G5)
                {
                    CurrentMyGear = CurrentMyGear + 1;
                    carController.Gear_UP();
                }
            }

        }
    }
    [Button]
    public void BT_GearDown()
    {
        if (carController)
        {
            // From neutral, a downshift goes straight to R and sets the RCC direction to -1.
            // Otherwise it steps down one gear, stopping at R.
            if (NGear)
            {
                carController.NGear_Close();
                CurrentMyGear = MyGear.R;
                carController.Gear_Down();
                carController.carController.direction = -1;
            }
            else
            {
                if (CurrentMyGear > MyGear.R)
                {
                    CurrentMyGear = CurrentMyGear - 1;
                    carController.Gear_Down();
                }
            }
        }
    }
    [Button]
    public void BT_EmptyGear()
    {
        if (carController)
        {
            // Neutral is set on the car and on this UI, and CurrentMyGear is left unchanged.
            carController.Gear_Change((int)MyGear.N);
            NGear = true;
            carController.NGear_Open();
        }
    }
    [Button]
    public void SwitchCam_Left()
    {
        useLeftCamView = !useLeftCamView;

    }
    [Button]
    public void SwitchCam_Right()
    {
        useRightCamView = !useRightCamView;

    }
    [Button]
    public void SwitchCam_Top()
    {
        useTopCamView = !useTopCamView;
    }

    [Button]
    public void SwitchMirror_Left()
    {
        useLiftMirror = !useLiftMirror;
    }
    [Button]
    public void SwitchMirror_Right()
    {
        useRightMirror = !useRightMirror;
    }

    [Button]
    public void SwitchGY()
    {
        UseGy = !UseGy;
        // Turning the gyro on makes the current tilt the centre, so steer starts at 0 from however
        // the device is held.
        if (UseGy)
            GYZeroAngle = GyAngles.z;
    }

    [Button]
    public void BT_CBDowm(float Breakfloat = 1)
    {
        // In manual mode the next Update copies the brake into the car, and also the clutch unless
        // neutral is set.
        Clutch.value = 1;
        Break.value = Breakfloat;
    }
    #endregion

    #region 功能实现

    [Button]
    public void SwitchUseable()
    {
       
    }
    #endregion

}
