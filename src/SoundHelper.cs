/*
 * Plays the table's sounds through one AudioSource. There are no sound files: each clip is a blank
 * placeholder named after what it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHelper
{
    private static SoundHelper self;
    public static SoundHelper Self
    {
        get
        {
            if (self == null)
                self = new SoundHelper();
            return self;
        }
    }

    private AudioSource source;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public void PlaySound(string name)
    {
        if (source == null)
            source = new GameObject("Sound").AddComponent<AudioSource>();
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = new AudioClip();
            clip.name = name;
            clips[name] = clip;
        }
        source.PlayOneShot(clip);
    }

    /// <summary>The call of an operation, named after it (OPER_PENG: "peng"); a discard calls its tile.
    /// A win is called by OperHuPaiSound.</summary>
    public void PlayOper(byte playerIndex, PaiOper oper, byte pai)
    {
        if (oper == PaiOper.OPER_CHUPAI)
            PlaySound("pai" + pai);
        else if (oper != PaiOper.OPER_HU)
            PlaySound(oper.ToString().Substring(5).ToLower());
    }

    /// <summary>The win's call: the kind of win (uiSuanfen.SethuSoundid) when known, else self-draw (hold 4) or hu.</summary>
    public void OperHuPaiSound(byte playerIndex, byte pai, byte hold, byte soundIndex)
    {
        if (soundIndex > 0)
            PlaySound("hu" + soundIndex);
        else
            PlaySound(hold == 4 ? "zimo" : "hu");
    }
}
