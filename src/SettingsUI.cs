/*
 * Keeps the settings panel in step with the Settings singleton and sends widget changes back to
 * it. On each enable, the stored controller, volume and anti-aliasing values are copied into the
 * widgets. The callbacks write single values through Settings, and ApplyAndClose saves them and
 * hides the SETTINGS child.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{

    public ToggleGroup tgl_Controller;

    public Toggle tgl_Sfx;
    public Slider sld_Sfx;

    public Toggle tgl_Audio;
    public Slider sld_Audio;

    public Slider sld_CarSfx;

    public Slider sld_AA;

    void OnEnable()
    {
        // controllerID is used as a child index of the toggle group, so the toggles must be
        // ordered to match the IDs.
        tgl_Controller.transform.GetChild(Settings.Instance.controllerID).GetComponent<Toggle>().isOn = true;

        sld_Sfx.value = Settings.Instance.sfxVolume;
        sld_Audio.value = Settings.Instance.audioVolume;
        sld_CarSfx.value = Settings.Instance.carSfxVolume;
        sld_AA.value = Settings.Instance.AA;
    }

    public void ApplyAndClose()
    {
        Settings.SaveChanges();
        transform.FindChild("SETTINGS").gameObject.SetActive(false);
    }

    public void ChooseController(int id)
    {
        Settings.SetController(id);
    }

    void ToggleSFX()
    {

    }

    public void SetSFXVolume(Slider _slider)
    {
        Settings.SetSFXVolume(_slider.value);
    }

    public void SetCarSFXVolume(Slider _slider)
    {
        Settings.SetCarSFXVolume(_slider.value);
    }

    void ToggleAudio()
    {

    }

    public void SetAudioVolume(Slider _slider)
    {
        Settings.SetAudioVolume(_slider.value);
    }

    public void SetAA(Slider _slider)
    {
        // The slider value is truncated to an int, so 2.9 becomes 2.
        Settings.SetAA((int)_slider.value);
    }
}
