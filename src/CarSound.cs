/*
 * Plays the car's engine and crash sounds from the AudioSource components on the object. The first
 * source is the engine and the second the collision. The engine pitch follows speed and wanders
 * slightly around its starting pitch, while the volume follows pitch and drops when the tank is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSound : MonoBehaviour
{
    public enum eCollisionKind
    {
        flyAway,
        slipAway
    };
    private enum eSfx
    {
        engine,
        collision
    };
    // script
    public float pitchRange = 0.01f;
    public float pitchSpeed = 0.3f;
    public List<AudioClip> crashAndFly = new List<AudioClip>();
    public List<AudioClip> crashAndSlip = new List<AudioClip>();

    // private
    private float pitchGoal;
    private float originalPitch;
    private float originalVolume;
    private AudioSource[] sounds;

    // script
    //---------------------------
    void Start()
    {
        sounds = GetComponents<AudioSource>();
        play(eSfx.engine);
        // Saved as the base values around which pitch wanders and from which volume scales.
        originalPitch = sounds[(int)eSfx.engine].pitch;
        originalVolume = sounds[(int)eSfx.engine].volume;
        tremolo();
    }

    // private
    //---------------------------
    void tremolo()
    {
        // Chooses a new goal within pitchRange/2 of the original pitch, clamped to 0..1.
        pitchGoal = Mathf.Clamp01(originalPitch + Random.Range(-pitchRange / 2, pitchRange / 2));
    }

    // interface
    //---------------------------
    public void updateSound(float tankLevel, float speed, float topSpeed)
    {
        // Calls before Start has collected the sources are ignored.
        if (sounds == null) {
            return;
        }
        // Scales from 0.5 when stopped to 1 at topSpeed, which must not be zero.
        var speedMultiplier = 0.5f + 0.5f * (speed / topSpeed);
        // Once the pitch is within 0.001 of its target, a new random goal is drawn.
        if (Mathf.Abs(pitchGoal * speedMultiplier - sounds[(int)eSfx.engine].pitch) < 0.001f) {
           tremolo();
        }
        var oscilation = pitchGoal * speedMultiplier - sounds[(int)eSfx.engine].pitch;

        // Limits each call's change, e.g. pitchSpeed 0.3 and a fixed step of 0.02 s allow 0.006.
        var maxStep = pitchSpeed * Time.fixedDeltaTime;
        var sign = Mathf.Sign(oscilation);
        var pitch = sounds[(int)eSfx.engine].pitch += Mathf.Min(oscilation * sign, maxStep) * sign;

        // Pitch 1 gives full volume and pitch 0 half; an empty tank halves it again.
        var volumeMultiplier = 0.5f + pitch * 0.5f;
        if (tankLevel <= 0)
        {
            sounds[(int)eSfx.engine].volume = volumeMultiplier * 0.5f * originalVolume;
        }
        else
        {
            sounds[(int)eSfx.engine].volume = volumeMultiplier * originalVolume;
        }
    }

    public void OnCollision(eCollisionKind kind)
    {
        List<AudioClip> clips = (kind == eCollisionKind.flyAway ? crashAndFly : crashAndSlip);
        // The chosen list must not be empty.
        play(eSfx.collision, clips[Random.Range(0, clips.Count)]);
    }

    private void play(eSfx index, AudioClip clip = null)
    {
        int iIndex = (int)index;
        // Silently skips when the object lacks a source for this slot.
        if( sounds.Length > iIndex)
        {
            if (clip)
            {
                sounds[iIndex].clip = clip;
            }
            // Mute state is read at play time, so it follows the current sound setting.
            sounds[iIndex].mute = SoundManager.sfxMuted;
            sounds[iIndex].Play();
        }
    }
}
