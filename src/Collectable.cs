/*
 * Base class for pickups; Collected does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    [SerializeField]
    private CollectableType type;

    public virtual void Collected()
    {
        
    }
}
