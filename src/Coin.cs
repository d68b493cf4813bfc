/*
 * A pickup that, on contact with a non-trigger collider, hides itself and reports its CoinType to
 * the GameManager.
 */
using UnityEngine;

public class Coin : Collectable
{

    [SerializeField] CoinType coinType;

    GameManager gameManager;
    
    private void Awake() {
        gameManager = FindObjectOfType<GameManager>();
    }

    private void OnTriggerEnter(Collider c) 
    {
        // Trigger colliders are ignored, so only solid colliders can collect the coin.
        if (c.isTrigger)
            return;

        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;
        Collected();
    }

    public override sealed void Collected()
    {
        gameManager.CoinCollected(coinType);
    }

}
