/*
 * Strange mediator that joins mute signals and saved mute settings to the audio mixer model and
 * its view. Registration wires the mute and reduce-music signals to handlers and the model's
 * EnterState event to the view's snapshot switch, and removal detaches those same three. Start
 * applies the saved mute flags, and ToggleChannel saves each change before applying it, so the
 * next start restores it.
 */
using System;
using com.telrania.dice.legends.model.audio;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.audio
{
    public class AudioMixerMediator : EventMediator
    {
        [Inject]
        public SoundSignal.MuteAudioChannel MuteChannelSignal { get; set; }

        [Inject]
        public SoundSignal.ReduceMusicVolume ReduceMusicVolume { get; set; }

        [Inject]
        public DlAudioMixer View { get; set; }

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        [Inject]
        public IAudioMixer AudioMixer { get; set; }

        public override void OnRegister()
        {
            MuteChannelSignal.AddListener(ToggleChannel);
            ReduceMusicVolume.AddListener(AudioMixer.ReduceMusic);
            AudioMixer.EnterState += View.SetAudioMixerSnapshot;
        }

        public override void OnRemove()
        {
            MuteChannelSignal.RemoveListener(ToggleChannel);
            ReduceMusicVolume.RemoveListener(AudioMixer.ReduceMusic);
            AudioMixer.EnterState -= View.SetAudioMixerSnapshot;
        }

        public void Start()
        {
            AudioMixer.ToggleMusic(PersistentStorage.LoadData<bool>(DataKey.MuteMusic));
            AudioMixer.ToggleSound(PersistentStorage.LoadData<bool>(DataKey.MuteSound));
        }

        private void ToggleChannel(DlAudioMixer.MixerChannel channel, bool value)
        {
            // A true value means mute, matching the MuteMusic and MuteSound keys it is saved
            // under.
            DlLogger.LogInfo(DlLogger.LogCategory.Audio, (value ? "Mute channel " : "Unmute channel ") + channel);
            switch (channel)
            {
                case DlAudioMixer.MixerChannel.Music:
                    // Saved before applying, so the stored flag matches what Start and the context
                    // menu read back.
                    PersistentStorage.SaveData(DataKey.MuteMusic, value);
                    AudioMixer.ToggleMusic(value);
                    break;
                case DlAudioMixer.MixerChannel.Sfx:
                    PersistentStorage.SaveData(DataKey.MuteSound, value);
                    AudioMixer.ToggleSound(value);
                    break;
                default:
                    // Any channel other than Music and Sfx throws.
                    throw new ArgumentOutOfRangeException("channel", channel, null);
            }
        }
    }
}
