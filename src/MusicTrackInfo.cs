/*
 * Plays randomly chosen clips from audioClips one after another, shows each clip's name and fires
 * the animator's ShowMusicTrack trigger. Update only moves on by itself after ShowNewTrack has
 * been called once, because changingTracks starts true.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicTrackInfo : MonoBehaviour {

    public Text TrackTitle;
    public AudioClip[] audioClips;
    public Animator animator;

    private AudioSource audioSource;
    /// <summary>
    /// Starts at -1, so the first random pick can never match it.
    /// </summary>
    private int currentSelectedAudioClip = -1;
    private bool changingTracks = true;

    private void Start(){
        audioSource = GetComponent<AudioSource>();
    }

    private void Update(){
        if(!audioSource.isPlaying && !changingTracks){
            ShowNewTrack();
        }
    }

    public void ShowNewTrack() {

        currentSelectedAudioClip = GetRandomClip();
        TrackTitle.text = audioClips[currentSelectedAudioClip].name;

        animator.enabled = true;
        animator.SetTrigger("ShowMusicTrack");
        PlayNewTrack();
    }

    private void PlayNewTrack() {

        audioSource = GetComponent<AudioSource>(); 
        changingTracks = true;
        audioSource.Pause();
        audioSource.clip = audioClips[currentSelectedAudioClip];
        audioSource.Play();
        changingTracks = false;
    }

    private int GetRandomClip(){
        int iRandomClip = Random.Range(0,audioClips.Length);

        // With a single clip the loop is skipped and that clip repeats; with more, a new pick is
        // drawn until it differs from the previous clip.
        while(audioClips.Length > 1 && currentSelectedAudioClip == iRandomClip){
            iRandomClip = Random.Range(0,audioClips.Length);
        }

        return iRandomClip;
    }
}
