// Stand-in for Torque X's GarageGames.Torque.GameUtil (SoundManager, SoundGroup). No XACT wave or
// sound bank is loaded: a sound group hands out cues by name, and playing one prints it.
using Microsoft.Xna.Framework.Audio;

namespace GarageGames.Torque.GameUtil
{
    public class SoundManager
    {
        public static SoundManager Instance { get; internal set; }

        public SoundGroup RegisterSoundGroup(string name, string waveBank, string soundBank)
        {
            return new SoundGroup();
        }
    }

    public class SoundGroup
    {
        public Cue GetCue(string name)
        {
            return new Cue(name);
        }

        public Cue PlaySound(string name)
        {
            Cue cue = GetCue(name);
            cue.Play();
            return cue;
        }
    }
}
