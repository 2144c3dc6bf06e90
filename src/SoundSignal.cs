/*
 * Defines StrangeIoC signals for audio: one mutes or unmutes a mixer channel according to a bool,
 * and the other toggles reduced music volume.
 */
namespace com.telrania.dice.legends {
    using com.telrania.dice.legends.service.network.api;
    using com.telrania.dice.legends.view.audio;
    using strange.extensions.signal.impl;

    public class SoundSignal {

        public class MuteAudioChannel : Signal<DlAudioMixer.MixerChannel, bool> { }

        public class ReduceMusicVolume : Signal<bool> { }
    }
}
