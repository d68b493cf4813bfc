using UnityEngine;

/// <summary>
/// One body colour: the colour the rims take and the matcap texture the car material takes.
/// </summary>
[System.Serializable]
public class CarColor
{
    public Color carColor;
    public Texture2D matCap;
}

[CreateAssetMenu(fileName = "CarColors", menuName = "CUSTOM/Create Car Colors Container", order = 2)]
public class CarColors : ScriptableObject {
    /// <summary>
    /// Lazily loaded from Resources on first access, like CarWheels; the index into colors is the
    /// colour ID (CarData.CarColorID).
    /// </summary>
    private static CarColors carColors;

    public static CarColors Instance
    {
        get
        {
            if (carColors == null)
            {
                carColors = Resources.Load("Data/CarColors/CarColors") as CarColors;
            }
            return carColors;
        }
    }

    public CarColor[] colors;

    public static Texture2D GetMatCap(int _id)
    {
        return Instance.colors[_id].matCap;
    }
}
