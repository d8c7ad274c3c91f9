/*
 * Each enum value indexes its array, so array order must match the enum. Instance is set in Awake,
 * so the static calls work only after a SoundManager has woken, and the last one to wake replaces
 * it.
 */
using UnityEngine;

/// <summary>
/// One AudioSource for each effect, music and ambiance, in the order of its enum.
/// </summary>
public class SoundManager : MonoBehaviour {

    public enum FX { ButtonClick, BulletSlowMo }
    public enum Music { GamePlay }
    public enum MusicState { Play, Pause, Stop }
    public enum Ambiance { Timer }

    public AudioSource[] fx, music, ambiance;

    public static SoundManager Instance;

    public AudioSource bulletSlowMo { get { return fx[(int)FX.BulletSlowMo]; } }

    void Awake() {
        Instance = this;
    }

    public static void PlayFX(FX clip) {
        Instance.fx[(int)clip].Play();
    }

    public static void SetMusic(Music clip, MusicState state) {
        SetState(Instance.music[(int)clip], state);
    }

    public static void SetAmbiance(Ambiance clip, MusicState state) {
        SetState(Instance.ambiance[(int)clip], state);
    }

    /// <summary>
    /// Play and Pause map directly. Any other state stops the source.
    /// </summary>
    static void SetState(AudioSource source, MusicState state) {
        if (state == MusicState.Play) {
            source.Play();
        } else if (state == MusicState.Pause) {
            source.Pause();
        } else {
            source.Stop();
        }
    }
}
