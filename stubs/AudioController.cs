// Stand-in for the audio toolkit's AudioController: there is no sound device here, so it prints what it
// plays, each category's volume change, and when the music starts and stops.
using System;
using System.Globalization;

public static class AudioController
{
    public static void Play(string name) { Console.WriteLine("sound: " + name); }

    public static void SetCategoryVolume(string category, float volume)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "volume: {0} {1}", category, volume));
    }

    public static void PlayMusicPlaylist() { Console.WriteLine("music: playlist started"); }

    public static void StopMusic() { Console.WriteLine("music: stopped"); }
}
