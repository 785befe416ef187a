/*
 * Plays one-shot clips on the attached AudioSource. A clip is either passed in directly or picked
 * at random from a serialized list of clip lists. Start can switch the source to linear falloff
 * out to 35 units with Doppler turned off.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AnimatorAudio : MonoBehaviour {
    public AudioSource audioSource;
    public List<SoundList> randomClips;
    public bool correctRolloff = true;

    // Use this for initialization
    private void Start() {
        audioSource = GetComponent<AudioSource>();

        // Custom rolloff curves are left untouched.
        if (correctRolloff && audioSource.rolloffMode != AudioRolloffMode.Custom) {
            audioSource.maxDistance = 35;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.dopplerLevel = 0;
        }
    }

    public void PlaySound(AudioClip clip) {
        if ((bool)audioSource) {
            audioSource.PlayOneShot(clip);
        } else {
            // When the source is missing, it is only fetched again and this clip is not played.
            audioSource = GetComponent<AudioSource>();
        }
    }

    public void PlaySoundRandom(int listIndex) {
        // An index past the end of the list, or an empty clip list, plays nothing.
        if (randomClips.Count > listIndex && randomClips[listIndex].clips.Count > 0) {
            audioSource.PlayOneShot(randomClips[listIndex].clips[Random.Range(0, randomClips[listIndex].clips.Count)]);
        }
    }

    public void StopSound() {
        audioSource.Stop();
    }
}

[System.Serializable]
public class SoundList {
    public List<AudioClip> clips;
}
