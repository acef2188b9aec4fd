/*
 * Each frame copies the option effect volume onto this AudioSource.
 */
using UnityEngine;

public class SeVolume : MonoBehaviour {
    AudioSource audio;

    private void Awake() {
        audio = GetComponent<AudioSource>();
    }

    private void Update() {
        audio.volume = OptionData.data.seVolume;
    }
}
