/*
 * Stands in for SDL.NET's sound and music: samples and music played through SDL_mixer (on SDL's
 * dummy audio device where there is no sound card).
 */
using System;
using System.Collections.Generic;

namespace SdlDotNet
{
    public class Sound
    {
        private readonly IntPtr chunk;

        public Sound(string file)
        {
            Native.OpenAudio();
            chunk = Native.Check(Native.Mix_LoadWAV_RW(Native.SDL_RWFromFile(Native.FilePath(file), "rb"), 1), "Could not load " + file);
        }

        public int Volume
        {
            set { Native.Mix_VolumeChunk(chunk, value); }
        }

        public void Play()
        {
            Native.Mix_PlayChannelTimed(-1, chunk, 0, -1);
        }
    }

    public class SoundDictionary
    {
        private readonly Dictionary<string, Sound> sounds = new Dictionary<string, Sound>();

        public void Add(string name, string file)
        {
            sounds[name] = new Sound(file);
        }

        public bool Contains(string name)
        {
            return sounds.ContainsKey(name);
        }

        public Sound this[string name]
        {
            get { return sounds[name]; }
        }
    }

    public class Music : IDisposable
    {
        private IntPtr music;

        public Music(string file)
        {
            Native.OpenAudio();
            music = Native.Check(Native.Mix_LoadMUS(Native.FilePath(file)), "Could not load " + file);
        }

        public static int Volume
        {
            get { return Native.Mix_VolumeMusic(-1); }
            set { Native.Mix_VolumeMusic(value); }
        }

        public void Play(int loops)
        {
            Native.Mix_PlayMusic(music, loops);
        }

        public static void Stop()
        {
            Native.Mix_HaltMusic();
        }

        public static void Fadeout(int milliseconds)
        {
            Native.Mix_FadeOutMusic(milliseconds);
        }

        public void Dispose()
        {
            if (music != IntPtr.Zero)
                Native.Mix_FreeMusic(music);
            music = IntPtr.Zero;
        }
    }
}
