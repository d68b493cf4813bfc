using UnityEngine;
using System.Collections;

/// <summary>
/// Shows, hides and fades in a race canvas or label through its CanvasGroup.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupControl : MonoBehaviour
{
    [SerializeField] private float fadeTime = 0.25f;

    /// <summary>
    /// The CanvasGroup is looked up on each call, as this may run before the object has ever
    /// been active.
    /// </summary>
    public void SetActive(bool state)
    {
        GetComponent<CanvasGroup>().alpha = state ? 1f : 0f;
        gameObject.SetActive(state);
    }

    /// <summary>
    /// Takes alpha from 0 to 1 over fadeTime seconds; a new call restarts the fade.
    /// </summary>
    public void FadeIn()
    {
        StopCoroutine("Fade");
        StartCoroutine("Fade");
    }

    IEnumerator Fade()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        float t = 0f;

        while (t < 1f)
        {
            group.alpha = t;
            t += Time.deltaTime / fadeTime;
            yield return null;
        }

        group.alpha = 1f;
    }
}
