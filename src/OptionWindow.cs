/*
 * Mirrors the two volume sliders to OptionData when opened; closing writes the slider values back
 * and saves Option.bin.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWindow : MonoBehaviour {

    public Slider bgmVolume;
    public Slider seVolume;

    private void OnEnable() {
        bgmVolume.value = OptionData.data.bgmVolume;
        seVolume.value = OptionData.data.seVolume;
    }

    public void CancleButton() {
        OptionData.data.bgmVolume = bgmVolume.value;
        OptionData.data.seVolume = seVolume.value;
        OptionData.Save();
        gameObject.SetActive(false);
    }
}
