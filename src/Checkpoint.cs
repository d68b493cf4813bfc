/*
 * A trigger checkpoint that starts hidden and reports to the scene's CheckpointsManager when a
 * non-trigger collider tagged Player enters. SetActive(true) shows it with an enable clip, a
 * different one once SetLast was called, while PrepareForActivation shows it with its collider
 * off. Once checked, it plays a disable clip and hides itself a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Checkpoint : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private CanvasGroup cpLabel;

    [SerializeField]
    private Image border;

    [SerializeField]
    private Transform player;

    [SerializeField]
    private bool isChecked;

    [SerializeField]
    private bool isLast;

    [SerializeField]
    private CheckpointsManager cpManager;

    [SerializeField]
    private Sprite[] allSprites;

    private Animator anim;
    #endregion

    #region Functions

    private void Awake()
    {

        // Cached in Awake so that Start and later calls can use it.
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        // Looked up at runtime, which overwrites any value set in the inspector.
        cpManager = FindObjectOfType<CheckpointsManager>();
        SetActive(false);
    }

    /// <summary>
    /// Set the last Checkpoint for animation type
    /// </summary>
    public void SetLast()
    {
        isLast = true;
    }

    public void PrepareForActivation()
    {
        GetComponent<Collider>().enabled = false;
        gameObject.SetActive(true);
        anim.enabled = true;
        anim.Play("CheckpointPrepare", 0, 0);
    }

    /// <summary>
    /// Set the controlling bool of the checkpoint object
    /// Also enables the Collider component
    /// </summary>
    public void SetActive(bool state)
    {
        // Runs on every call, which undoes the collider disable done by PrepareForActivation or
        // IsChecked.
        GetComponent<Collider>().enabled = true;

        if(!anim.enabled && state)
        {
            anim.enabled = true;
        }

        if(state)
        {
            if (!isLast)
                anim.Play("CheckpointEnable", 0, 0);
            else
                anim.Play("CheckpointEnableLast", 0, 0);
        }

        gameObject.SetActive(state);
    }

    private void PostIsChecked()
    {
        SetActive(false);
    }

    /// <summary>
    /// Mark the checkpoint as checked
    /// </summary>
    private void IsChecked()
    {
        isChecked = true;
        GetComponent<Collider>().enabled = false;
        cpManager.CheckpointChecked();

        GetComponent<Animator>().Play("CheckpointDisable", 0, 0);
        // The string must match the method name, and the one-second delay lets the disable clip
        // play before the object is hidden.
        Invoke("PostIsChecked", 1);
    }

    void OnTriggerEnter(Collider col)
    {
        // Only non-trigger colliders can check the checkpoint.
        if (col.isTrigger) return;
        /// Checkpoints check
        if (!isChecked && col.gameObject.tag == "Player")
        {
            player = col.transform;
            IsChecked();
        }
    }

    #endregion
}
