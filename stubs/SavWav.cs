/*
 * Stand-in for SavWav, the outside helper that trims an AudioClip and saves it as a WAV file:
 * written here from its callers.
 */
using System;
using System.IO;
using UnityEngine;

public static class SavWav
{
    /// <summary>A new clip without the leading and trailing samples whose absolute value is at most min.</summary>
    public static AudioClip TrimSilence(AudioClip clip, float min)
    {
        int start = 0, end = clip.data.Length;
        while (start < end && Math.Abs(clip.data[start]) <= min) start++;
        while (end > start && Math.Abs(clip.data[end - 1]) <= min) end--;
        return new AudioClip { name = clip.name, data = clip.data[start..end], channels = clip.channels, frequency = clip.frequency };
    }

    /// <summary>Writes the clip as 16-bit PCM to filename.wav in Application.persistentDataPath.</summary>
    public static bool Save(string filename, AudioClip clip)
    {
        using var w = new BinaryWriter(File.Create(Path.Combine(Application.persistentDataPath, filename + ".wav")));
        w.Write("RIFF"u8);
        w.Write(36 + clip.data.Length * 2);
        w.Write("WAVEfmt "u8);
        w.Write(16);
        w.Write((short)1);
        w.Write((short)clip.channels);
        w.Write(clip.frequency);
        w.Write(clip.frequency * clip.channels * 2);
        w.Write((short)(clip.channels * 2));
        w.Write((short)16);
        w.Write("data"u8);
        w.Write(clip.data.Length * 2);
        foreach (var s in clip.data) w.Write((short)(Math.Clamp(s, -1, 1) * 32767));
        return true;
    }
}
