/*
 * Copies the gear and input levels of the RCC_CarControllerV3 on the same GameObject into its own
 * public fields every frame, so they can be watched in the inspector. Awake caches the controller,
 * and Update calls ODS_Output before doing the copy.
 */
using UnityEngine;

public class ODS_CarController : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    public float gasInput;                 //油门开度
    public float brakeInput;               //刹车开度
    public float steerInput;               // 方向盘的开度
    public float clutchInput;              // 离合器
    public float handbrakeInput;           // 手刹
    public float boostInput;               // 氮气
    public float idleInput;                // 怠速
    public float fuelInput;                // 油剂表


    public bool cutGas;
    public int CurrentGear;

    public ODS_Input CustomInput;

    public bool A1, A2, A3;
    private void Awake()
    {
        carController = GetComponent<RCC_CarControllerV3>();
    }
    void Start()
    {
        
    }

    void Update()
    {
        ODS_Output();

        CurrentGear = carController.currentGear;

        gasInput = carController.gasInput;                 //油门开度

        brakeInput = carController.brakeInput;               //刹车开度

        steerInput = carController.steerInput;               // 方向盘的开度

        clutchInput = carController.clutchInput;              // 离合器

        handbrakeInput = carController.handbrakeInput;           // 手刹

        boostInput = carController.boostInput;               // 氮气

        idleInput = carController.idleInput;                // 怠速

        fuelInput = carController.fuelInput;
        // cutGas is cleared at the end of every Update, so a true value set elsewhere lasts only
        // until the next frame.
        cutGas = false;
    }

    void ODS_Output()
    {
    }

}
