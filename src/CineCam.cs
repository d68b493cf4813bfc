using UnityEngine;

/// <summary>
/// The garage camera; LookAtTarget puts it at the view Transform of that target.
/// </summary>
public class CineCam : MonoBehaviour
{
    [SerializeField] private Transform carMainView;
    [SerializeField] private Transform carGarageView;
    [SerializeField] private Transform paintView;
    [SerializeField] private Transform wheelsView;

    private static CineCam cineCam;

    private void Awake()
    {
        // Each Garage scene has its own camera, so the newest one is used.
        cineCam = this;
    }

    public static void LookAtTarget(LookTarget target)
    {
        Transform view = cineCam.carMainView;

        switch (target)
        {
            case LookTarget.carGarage:
                view = cineCam.carGarageView;
                break;
            case LookTarget.paint:
                view = cineCam.paintView;
                break;
            case LookTarget.wheels:
                view = cineCam.wheelsView;
                break;
        }

        cineCam.transform.position = view.position;
        cineCam.transform.rotation = view.rotation;
    }
}
