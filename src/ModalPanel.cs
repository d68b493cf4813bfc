using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Yes/no confirmation window of the garage and the levels menu.
/// </summary>
public class ModalPanel : MonoBehaviour
{
    [SerializeField] private GameObject modalPanelObject;
    [SerializeField] private Text question;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    private static ModalPanel modalPanel;

    /// <summary>
    /// Finds an active ModalPanel and caches it, like InputFieldHelper.Instance.
    /// </summary>
    public static ModalPanel Instance()
    {
        if (!modalPanel)
        {
            modalPanel = FindObjectOfType(typeof(ModalPanel)) as ModalPanel;

            if (!modalPanel)
                Debug.LogError("There needs to be one active ModalPanel in the scene.");
        }

        return modalPanel;
    }

    /// <summary>
    /// Shows the question; either button runs its action and then closes the window.
    /// </summary>
    public void Confirm(string question, UnityAction yesEvent, UnityAction noEvent)
    {
        modalPanelObject.SetActive(true);

        // Earlier callers' actions are cleared so they do not fire again for this question.
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesEvent);
        yesButton.onClick.AddListener(ClosePanel);

        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(noEvent);
        noButton.onClick.AddListener(ClosePanel);

        this.question.text = question;
    }

    void ClosePanel()
    {
        modalPanelObject.SetActive(false);
    }
}
