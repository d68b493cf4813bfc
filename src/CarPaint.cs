using UnityEngine;

/// <summary>
/// One paint job of a car (CarData.paintJobs): the texture, its icon in the garage list, its price
/// and whether it still has to be bought.
/// </summary>
[System.Serializable]
public class CarPaint
{
    public Texture2D paintJob;
    public Sprite paintIcon;

    [SerializeField]
    private int price;

    [SerializeField]
    private bool isLocked;

    public int Price
    {
        get { return price; }
    }

    public bool IsLocked
    {
        get { return isLocked; }
        set { isLocked = value; }
    }

    public void Unlock()
    {
        isLocked = false;
    }
}
