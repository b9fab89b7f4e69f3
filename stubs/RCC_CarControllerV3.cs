// Stand-in for RCC_CarControllerV3 of the Realistic Car Controller asset, which can't be had: written from its
// callers in src/, it does their work plainly (inputs from CustomInput, engine, five gears and reverse, neutral,
// speed in km/h that moves the car, lights and indicators).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum IndicatorsOn
    {
        Off,
        Right,
        Left,
        All
    }

    public ODS_Input CustomInput;
    public Rigidbody rigid;

    public bool engineRunning;
    public bool automaticGear;
    public bool NGear;
    public int currentGear;
    public int direction = 1;

    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float clutchInput;
    public float handbrakeInput;
    public float boostInput;
    public float idleInput;
    public float fuelInput = 1f;

    public float speed;
    public float engineRPM;

    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
    public IndicatorsOn indicatorsOn;

    /// <summary>km/h per second: gained at full gas, lost at full brake or handbrake, lost rolling without gas.</summary>
    public float acceleration = 20f;
    public float braking = 40f;
    public float rolling = 2f;
    /// <summary>Top speed of the first gear and of reverse; gear n reaches n + 1 times it.</summary>
    public float gearTopSpeed = 30f;
    /// <summary>Degrees per second the car turns at full steer while moving.</summary>
    public float steerRate = 45f;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (CustomInput != null)
        {
            gasInput = Mathf.Clamp01(CustomInput.Gas);
            brakeInput = Mathf.Clamp01(CustomInput.Break);
            steerInput = Mathf.Clamp(CustomInput.Steer, -1, 1);
            clutchInput = Mathf.Clamp01(CustomInput.Clutch);
            handbrakeInput = CustomInput.HandBreak ? 1 : 0;
            boostInput = Mathf.Clamp01(CustomInput.Boost);
            idleInput = Mathf.Clamp01(CustomInput.Idle);
        }

        float gas = gasInput;
        float brake = brakeInput;
        if (automaticGear)
        {
            // At a standstill brake selects reverse and gas forward; in reverse brake drives and gas brakes.
            if (speed < 0.5f && direction == 1 && brakeInput > 0.1f)
            {
                ChangeGear(-1);
            }
            else if (speed < 0.5f && direction == -1 && gasInput > 0.1f)
            {
                ChangeGear(0);
            }
            if (direction == -1)
            {
                gas = brakeInput;
                brake = gasInput;
            }
            else
            {
                currentGear = (int)Mathf.Clamp(speed / gearTopSpeed, 0, 4);
            }
        }

        float topSpeed = direction == -1 ? gearTopSpeed : gearTopSpeed * (currentGear + 1);
        float dt = Time.deltaTime;
        if (engineRunning && !NGear && gas > 0 && speed < topSpeed)
        {
            speed = Mathf.Min(topSpeed, speed + gas * (1 - clutchInput) * acceleration * dt);
        }
        else
        {
            speed -= rolling * dt;
        }
        speed = Mathf.Max(0, speed - (brake + handbrakeInput) * braking * dt);

        if (speed > 0)
        {
            transform.Rotate(Vector3.up * (steerInput * steerRate * dt * direction), Space.Self);
        }
        Vector3 velocity = transform.forward * (direction * speed / 3.6f);
        transform.position = transform.position + velocity * dt;
        if (rigid)
        {
            rigid.velocity = velocity;
        }
        engineRPM = engineRunning ? 800f + (NGear ? 0 : 5200f * speed / topSpeed) : 0;
    }

    public void StartEngine()
    {
        engineRunning = true;
    }

    public void KillEngine()
    {
        engineRunning = false;
    }

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }

    /// <summary>-1 is reverse; 0 to 4 are the forward gears.</summary>
    public void ChangeGear(int gear)
    {
        direction = gear == -1 ? -1 : 1;
        currentGear = (int)Mathf.Clamp(gear, 0, 4);
    }

    public void GearShiftUp()
    {
        if (direction == -1)
        {
            ChangeGear(0);
        }
        else if (currentGear < 4)
        {
            currentGear++;
        }
    }

    public void GearShiftDown()
    {
        if (currentGear > 0)
        {
            currentGear--;
        }
    }
}
