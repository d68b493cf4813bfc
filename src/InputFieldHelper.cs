/*
 * Drives a shared name-entry window. A caller hands EnterName two callbacks and a Text reference,
 * and the Apply and Cancel buttons are rewired to run that callback and then hide the window;
 * OnLetterEntered trims the typed text to ten characters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputFieldHelper : MonoBehaviour {

    private static InputFieldHelper inputFieldS;

    //Buttons
    public Button btn_Apply;
    public Button btn_Cancel;

    public InputField inputFIeld;
    public Text inputFieldText;

    private Text incomeFieldText;

    public static InputFieldHelper Instance()
    {
        //if there is a problem with finding the object.
        //drag and drop the prefab to the start scene.
        if (!inputFieldS)
        {
            // FindObjectOfType returns only active objects, so the window's GameObject stays
            // active and CloseWindow hides it by disabling the Canvas.
            inputFieldS = FindObjectOfType(typeof(InputFieldHelper)) as InputFieldHelper;

            if (!inputFieldS)
                Debug.LogError("There needs to be one active Input Field Manager in the scene.");
        }

        return inputFieldS;
    }
    
    //
    //Input Window
    //

    public void EnterName(UnityAction _applyName, UnityAction _cancelName, ref Text playerNameField)
    {
        // Clearing first stops listeners from earlier calls from stacking up and firing twice.
        btn_Apply.onClick.RemoveAllListeners();
        btn_Cancel.onClick.RemoveAllListeners();

        btn_Apply.onClick.AddListener(_applyName);
        btn_Apply.onClick.AddListener(CloseWindow);
        btn_Cancel.onClick.AddListener(_cancelName);
        btn_Cancel.onClick.AddListener(CloseWindow);

        inputFIeld.text = "ENTER NAME...";
        // The caller's reference now points at inputFieldText, and the caller reads the typed name
        // from it when its callback runs.
        playerNameField = inputFieldText;

        gameObject.SetActive(false);
        GetComponent<Canvas>().enabled = true;
        gameObject.SetActive(true);
    }

    public void OnLetterEntered()
    {
        // Text longer than 10 characters is cut to the first 10. At exactly 10 the text stays the
        // same, but the message is still logged.
        if (inputFIeld.text.Length >= 10)
        {
            inputFIeld.text = inputFIeld.text.Substring(0, 10);
            Debug.Log("NO MORE THAN 10 LETTERS ARE ALLOWED");
        }
    }

    private void CloseWindow()
    {
        incomeFieldText = null;
        GetComponent<Canvas>().enabled = false;
    }

}
