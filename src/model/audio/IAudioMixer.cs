using System;

namespace com.telrania.dice.legends.model.audio
{
    /// <summary>
    /// Mute and reduce flags of the audio channels; each state the mix enters is announced by
    /// name.
    /// </summary>
    public interface IAudioMixer
    {
        event Action<string> EnterState;

        void ToggleMusic(bool mute);

        void ToggleSound(bool mute);

        void ReduceMusic(bool reduce);
    }
}
