// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio (AudioEngine, AudioCategory, Cue). Nothing is
// decoded or heard, and no XACT bank is loaded: a cue only keeps its state (playing, paused,
// stopped), a category keeps its volume, and each started sound and each volume set is printed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate
    }

    public class AudioEngine
    {
        private readonly Dictionary<string, AudioCategory> _categories = new Dictionary<string, AudioCategory>();

        public AudioCategory GetCategory(string name)
        {
            AudioCategory category;
            if (!_categories.TryGetValue(name, out category))
            {
                category = new AudioCategory(name);
                _categories[name] = category;
            }
            return category;
        }
    }

    public class AudioCategory
    {
        private readonly string _name;
        private float _volume = 1.0f;

        internal AudioCategory(string name)
        {
            _name = name;
        }

        public void SetVolume(float volume)
        {
            _volume = volume;
            Console.WriteLine("volume " + _name + " " + _volume.ToString("0.###", CultureInfo.InvariantCulture));
        }
    }

    public class Cue
    {
        private readonly string _name;

        internal Cue(string name)
        {
            _name = name;
        }

        public bool IsPlaying { get; private set; }

        public bool IsPaused { get; private set; }

        public void Play()
        {
            IsPlaying = true;
            IsPaused = false;
            Console.WriteLine("sound " + _name);
        }

        public void Pause()
        {
            if (IsPlaying)
            {
                IsPlaying = false;
                IsPaused = true;
            }
        }

        public void Resume()
        {
            if (IsPaused)
            {
                IsPaused = false;
                IsPlaying = true;
            }
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
            IsPaused = false;
        }
    }
}
