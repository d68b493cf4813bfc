using UnityEngine;

/// <summary>
/// The arrow pointing to the next checkpoint; CheckpointsManager sets its target.
/// </summary>
public class CP_Tracker : MonoBehaviour
{
    private Transform target;

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    void Update()
    {
        // No target until CheckpointsManager has activated the first checkpoint.
        if (target)
        {
            transform.LookAt(target);
        }
    }
}
