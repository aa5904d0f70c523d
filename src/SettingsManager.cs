/*
 * Backs a settings menu. On enable it fills the sound and music sliders from SoundManager, sets
 * the three post-processing toggles from the main camera's profile, and rebuilds the resolution
 * dropdown. The slider and toggle handlers write back to SoundManager and to the shared profile.
 * Choosing a resolution applies it by parsing the option text. Awake must find a
 * PostProcessingBehaviour on Camera.main before OnEnable runs.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public Slider SoundSlider;
    public Slider MusicSlider;

    public Toggle AntiAliasing;
    public Toggle Bloom;
    public Toggle Occlusion;
    [SerializeField] public Dropdown Resolutions;

    /// <summary>
    /// profile refers to the camera's own profile object, so toggling its effects changes the live
    /// rendering.
    /// </summary>
    private PostProcessingBehaviour ppb;
    private PostProcessingProfile profile;

    void Awake(){
        ppb = Camera.main.GetComponent<PostProcessingBehaviour>();
        profile = ppb.profile;
    }

    void OnEnable(){
        SoundSlider.value = SoundManager.Instance.SfxVolume;
        MusicSlider.value = SoundManager.Instance.MusicVolume;

        OnEnableUpdate();

        Resolution[] resolutions = Screen.resolutions;
        List<string> resList = new List<string>();

        // The listener of the previous enable goes first, so refilling the list does not call it.
        Resolutions.onValueChanged.RemoveAllListeners();
        Resolutions.options.Clear();
        for(var i = 0; i < resolutions.Length; i++){
            // Only modes at least 1280 wide are listed. The selection ends on the last listed mode
            // whose width and height match the current resolution, whatever its refresh rate.
            if(resolutions[i].width >= 1280){
                Resolutions.options.Add(new Dropdown.OptionData(resolutions[i].width+"x"+resolutions[i].height+"("+resolutions[i].refreshRate+"Hz)"));
                    if(Screen.currentResolution.height == resolutions[i].height){
                    if(Screen.currentResolution.width == resolutions[i].width){
                        Resolutions.value = Resolutions.options.Count - 1;
                        }
                    }
            }
        }

        Resolutions.RefreshShownValue();

        // One listener is added on every enable, so each change calls ChangeRes once.
        Resolutions.onValueChanged.AddListener(delegate {
            ChangeRes();
            }
        );
    }

    // Update is called once per frame
    void Update(){

    }

    public void SoundValueChanged () {
        SoundManager.Instance.SfxVolume = SoundSlider.value;
        SoundManager.Instance.ApplySoundSettings();
    }

    public void MusicValueChanged () {
        SoundManager.Instance.MusicVolume = MusicSlider.value;
        SoundManager.Instance.ApplyMusicSettings();
    }

    public void UpdateGraphicsSettings(){
        profile.antialiasing.enabled = AntiAliasing.isOn;
        profile.bloom.enabled = Bloom.isOn;
        profile.ambientOcclusion.enabled = Occlusion.isOn;
    }

    public void OnEnableUpdate(){
        AntiAliasing.isOn = profile.antialiasing.enabled;
        Bloom.isOn = profile.bloom.enabled;
        Occlusion.isOn = profile.ambientOcclusion.enabled;
    }

    public void ChangeRes ()
     {   
         // Parses the option text back into numbers: "1920x1080(60Hz)" splits on 'x' into "1920"
         // and "1080(60Hz)", then on '(' to give 1080. The refresh rate is dropped.
         string opt = Resolutions.options[Resolutions.value].text;
         string[] wordArray1 = opt.Split('x');
         string[] wordArray2 = wordArray1[1].Split('(');
         Screen.SetResolution(int.Parse(wordArray1[0]), int.Parse(wordArray2[0]), PlayerPrefs.GetInt("WindowMode") == 1 ? false : true /*If WindowMode = 1 then windowed else fullscreen*/);
     }
}
