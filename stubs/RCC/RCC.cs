// Stand-in for the Realistic Car Controller asset (RCC): settings and car/wheel components holding the values the game tunes; no driving model.
using UnityEngine;

public class RCC_Settings : ScriptableObject
{
    public enum ControllerType { Keyboard, Mobile, Custom }

    static RCC_Settings instance;

    /// <summary>One shared settings object, made on first use.</summary>
    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null) { instance = CreateInstance<RCC_Settings>(); instance.name = "RCC_Settings"; }
            return instance;
        }
    }

    public bool runEngineAtAwake = true;
    public ControllerType controllerType = ControllerType.Keyboard;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;

    internal static void ResetForNewWorld() { instance = null; }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public RCC_WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;
    public RCC_WheelCollider[] ExtraRearWheelsCollider;
    public RCC_WheelCollider[] allWheelColliders;
    public bool sleepingRigid;
    public bool canControl = true;
}

public class RCC_WheelCollider : MonoBehaviour
{
    public WheelCollider wheelCollider => GetComponent<WheelCollider>();
    public Transform wheelModel;
    public float camber;
}

public class RCC_DashboardInputs : MonoBehaviour { }
