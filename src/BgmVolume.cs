/*
 * Each frame copies the option BGM volume onto this AudioSource, and stops playback when
 * destroyed.
 */
using UnityEngine;

public class BgmVolume : MonoBehaviour {

    AudioSource audio;

    private void Awake() {
        audio = GetComponent<AudioSource>();
    }

    private void Update() {
        audio.volume = OptionData.data.bgmVolume;
    }

    private void OnDestroy() {
        audio.Stop();
    }
}
