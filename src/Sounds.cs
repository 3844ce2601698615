/*
 * Plays the game's four effects as one-shots on a single AudioSource. Instance is whichever Sounds
 * woke last, and it stays null until one has.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
    public static Sounds Instance { get; private set; }

    public AudioSource source;
    public AudioClip slide;
    public AudioClip solve;
    public AudioClip starHide;
    public AudioClip starGet;

    void Awake() {
        Instance = this;
    }

    public void Slide() {
        source.PlayOneShot(slide);
    }

    public void Solve() {
        source.PlayOneShot(solve);
    }

    public void StarHide() {
        source.PlayOneShot(starHide);
    }

    public void StarGet() {
        source.PlayOneShot(starGet);
    }
}
