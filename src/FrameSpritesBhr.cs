/*
 * Plays a sprite frame animation on a SpriteRenderer, taking frames from spriteAltas or, when it
 * is not set, from rawSprites. Awake gathers the frames and computes the frame time, OnEnable
 * starts playback when playAwake is set, and Update advances one frame whenever enough time has
 * built up, looping or stopping at the end. Play, Stop, Pause and Resume all change the shared
 * isInPlay, spriteIndex and deltaTime state.
 */
using Swift;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrameSpritesBhr : MonoBehaviour {
    /// <summary>
    /// Frames per second; a value of 0 or below is reset to 30 in Awake.
    /// </summary>
    public int frame_Second = 30;

    public bool loop = true;

    public bool playAwake = true;

    public SpriteRenderer spriteRender;

    private List<Sprite> sprites = new List<Sprite>();

    public SpriteAtlas spriteAltas;

    public Sprite[] rawSprites;

    public bool useUnScaleTime;

    public TextAsset cartoonConfig;

    public bool IsInPlay
    {
        get
        {
            return isInPlay;
        }
    }


    private bool isInPlay;

    private float frameDuration;

    private float deltaTime;

    private int spriteIndex;

    private Dictionary<string, CartoonInfo> cartoons;

    private Action playComplete;


    private void Awake() {
        // The atlas takes precedence, and rawSprites are used only when no atlas is assigned.
        if (null != spriteAltas) {
            SpriteAtlas.SpritePair[] infos = spriteAltas.GetSprites();
            for (int i = 0; i < infos.Length; i++) {
                sprites.Add(infos[i].sprite);
            }
        } else if (null != rawSprites) {
            for (int i = 0; i < rawSprites.Length; i++) {
                sprites.Add(rawSprites[i]);
            }
        }

        if (frame_Second <= 0) {
            frame_Second = 30;
        }
        // E.g. 30 frames per second gives a frame time of about 0.033 seconds.
        frameDuration = 1f / frame_Second;
        deltaTime = 0;
        spriteIndex = 0;

        ReadCartoon();
    }


    private void OnEnable() {
        if (playAwake) {
            _Play();
        }
    }

    private void Update() {
        UpdateFrame();
    }


    private void ReadCartoon() {
        if (null == cartoonConfig)
            return;

        cartoons = SerializeUtil.Deserialize<Dictionary<string, CartoonInfo>>(cartoonConfig.text);
    }

    private void UpdateFrame() {
        if (!isInPlay)
            return;


        if (useUnScaleTime) {
            // Unscaled time keeps the animation running when Time.timeScale is 0 or changed.
            deltaTime += Time.unscaledDeltaTime;
        } else {
            deltaTime += Time.deltaTime;
        }

        // Only one frame advances per Update, even when several frame times have built up.
        if (deltaTime < frameDuration)
            return;

        if (null != sprites && sprites.Count > 0) {


            Sprite sp = sprites[spriteIndex];
            if (null != spriteRender) {
                spriteRender.sprite = sp;

                if (null != cartoons) {
                    CartoonInfo info = null;
                    cartoons.TryGetValue(sp.name, out info);
                }
            }
        }


        spriteIndex++;
        if (spriteIndex >= sprites.Count) {
            if (loop) {
                spriteIndex = 0;
            } else {
                // Stop hides the renderer before the completion callback runs.
                Stop();
                if (null != playComplete) {
                    playComplete();
                }
            }
        }

        // Subtracting rather than zeroing keeps the leftover time, so the frame timing does not
        // drift.
        deltaTime -= frameDuration;
    }


    private void _Play() {
        if (!spriteRender.enabled) {
            spriteRender.enabled = true;
        }
       
        // Needs spriteRender and at least one frame.
        spriteRender.sprite = sprites[0];

        isInPlay = true;
        spriteIndex = 0;
        deltaTime = 0;
    }

    public void Play(Action complete = null) {
        _Play();
        // Play without an argument clears any earlier callback.
        playComplete = complete;
    }

    public void Stop() {
        spriteRender.enabled = false;
        isInPlay = false;
        spriteIndex = 0;
        deltaTime = 0;
    }

    /// <summary>
    /// Pause keeps spriteIndex and deltaTime, so Resume continues from the same frame, while Stop
    /// resets them.
    /// </summary>
    public void Pause() {
        isInPlay = false;
    }

    public void Resume() {
        isInPlay = true;
    }
}
