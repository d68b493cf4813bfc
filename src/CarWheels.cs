/*
 * WheelPair describes one wheel option: left and right wheel objects, two rim materials, a rim
 * mesh and a price. CarWheels is a single asset that is loaded lazily from Resources, and its
 * static getters index its wheels array by wheel ID.
 */
using UnityEngine;

[System.Serializable]
public class WheelPair
{
    [SerializeField] public GameObject wheel_L;
    [SerializeField] public GameObject wheel_R;
    [SerializeField] public Material mtl_Rim1;
    [SerializeField] public Material mtl_Rim2;
    [SerializeField] public Mesh rimMesh;

    [SerializeField]
    private int wheelPrice;

    public int WheelPrice
    {
        get
        {
            return wheelPrice;
        }
    }
}

[CreateAssetMenu(fileName = "CarWheels", menuName = "CUSTOM/Create Car Wheels Container", order = 3)]
public class CarWheels : ScriptableObject {
    private static CarWheels carWheels;

    public static CarWheels Instance
    {
        get
        {
            if (carWheels == null)
            {
                // Resources.Load returns null when the asset is missing, and every static getter
                // below would then fail when it reads Instance.
                carWheels = Resources.Load("Data/CarWheels/CarWheels") as CarWheels;
            }
            return carWheels;
        }
    }

    [SerializeField] private Material mtl_Rim1;
    [SerializeField] private Material mtl_Rim2;
    [SerializeField] private WheelPair[] wheels;
    
    public static int GetWheelsCount { get { return Instance.wheels.Length; } }
    public static GameObject GetWheel_L(int _id)
    {
        return Instance.wheels[_id].wheel_L;
    }

    public static GameObject GetWheel_R(int _id)
    {
        return Instance.wheels[_id].wheel_R;
    }

    /// <summary>
    /// These two return the container-level rim materials. Rim1Material and Rim2Material return the
    /// per-wheel ones.
    /// </summary>
    public static Material Get_Rim_Material_1()
    {
        return Instance.mtl_Rim1;
    }

    public static Material Get_Rim_Material_2()
    {
        return Instance.mtl_Rim2;
    }

    public static Material Rim1Material(int _id)
    {
        return Instance.wheels[_id].mtl_Rim1;
    }

    public static Material Rim2Material(int _id)
    {
        return Instance.wheels[_id].mtl_Rim2;
    }

    public static Mesh GetRimMesh(int _id)
    {
        return Instance.wheels[_id].rimMesh;
    }

    public static int GetWheelPrice(int _wheelID)
    {
        return Instance.wheels[_wheelID].WheelPrice;
    }
}
