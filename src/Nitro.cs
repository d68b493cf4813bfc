/*
 * A pickup that hides itself on any trigger contact and notifies the GameManager found in Awake.
 */
using UnityEngine;

public class Nitro : Collectable {

    GameManager gameManager;

    private void Awake() {
        gameManager = FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// Unlike Coin, trigger colliders are not filtered out here.
    /// </summary>
    private void OnTriggerEnter(Collider c) {
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
        NitroCollected();
    }

    private void NitroCollected()
    {
        gameManager.NitroCollected();
    }
}
