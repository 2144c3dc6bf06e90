/*
 * Maps three independent audio settings (mute music, mute sound, reduce music) onto one mixer
 * state, using a Stateless machine with guarded transitions. Each public setter changes its flag
 * only when the value differs, then fires a trigger, and the guards read the new flags to choose
 * the destination. For example, Default with ToggleMusic(true) goes to MuteMusic.
 * ToggleSound(true) then goes to Mute, and ToggleMusic(false) goes to MuteSound. Each transition
 * is logged and reported through EnterState as the destination name.
 */
using System;
using Stateless;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.model.audio
{
    public class AudioMixerStateMachine : StateMachine<AudioMixerStateMachine.MixerState, AudioMixerStateMachine.MixerTrigger>, IAudioMixer
    {
        public enum MixerState
        {
            Default,
            MuteMusic,
            MuteSound,
            ReduceMusic,
            Mute
        }

        public enum MixerTrigger
        {
            Mute,
            ReduceMusic
        }

        /// <summary>
        /// Raised after each transition with the destination state's name, such as "MuteSound".
        /// </summary>
        public event Action<string> EnterState;

        /// <summary>
        /// These flags hold the requested settings and the states only reflect them. A flag still
        /// changes while its trigger is ignored, so ReduceMusic(true) during MuteMusic lets the
        /// later unmute land in ReduceMusic.
        /// </summary>
        private bool _muteMusic;

        private bool _muteSound;

        private bool _reduceMusic;

        public AudioMixerStateMachine()
            : this(MixerState.Default, false, false, false)
        {
        }

        /// <summary>
        /// The guards are evaluated against the flags at each Fire, not against initialState.
        /// </summary>
        public AudioMixerStateMachine(MixerState initialState, bool muteMusic, bool muteSound, bool reduceMusic)
            : base(initialState)
        {
            _muteMusic = muteMusic;
            _muteSound = muteSound;
            _reduceMusic = reduceMusic;

            Configure(MixerState.Default)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => _muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => _muteSound)
                .PermitIf(MixerTrigger.ReduceMusic, MixerState.ReduceMusic, () => _reduceMusic);

            // Unmuting music returns to ReduceMusic or Default depending on the reduce flag;
            // muting sound as well moves on to Mute.
            Configure(MixerState.MuteMusic)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.Mute, () => _muteSound)
                .PermitDynamicIf(MixerTrigger.Mute, () => _reduceMusic ? MixerState.ReduceMusic : MixerState.Default, () => !_muteMusic);

            Configure(MixerState.MuteSound)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.Mute, () => _muteMusic)
                .PermitDynamicIf(MixerTrigger.Mute, () => _reduceMusic ? MixerState.ReduceMusic : MixerState.Default, () => !_muteSound);

            Configure(MixerState.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => _muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => _muteSound)
                .PermitIf(MixerTrigger.ReduceMusic, MixerState.Default, () => !_reduceMusic);

            // Leaving Mute keeps whichever side is still muted: unmuting music gives MuteSound,
            // and unmuting sound gives MuteMusic.
            Configure(MixerState.Mute)
                .Ignore(MixerTrigger.ReduceMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteSound, () => !_muteMusic)
                .PermitIf(MixerTrigger.Mute, MixerState.MuteMusic, () => !_muteSound);

            OnTransitioned(t =>
            {
                if (EnterState != null)
                {
                    EnterState(t.Destination.ToString());
                }
            });
            OnTransitioned(LogTransition);
        }

        /// <summary>
        /// The flag is set before Fire because the guards read the new value; an unchanged value
        /// returns early, so no trigger fires.
        /// </summary>
        public void ToggleMusic(bool mute)
        {
            if (_muteMusic == mute)
            {
                return;
            }
            _muteMusic = mute;
            Fire(MixerTrigger.Mute);
        }

        public void ToggleSound(bool mute)
        {
            if (_muteSound == mute)
            {
                return;
            }
            _muteSound = mute;
            Fire(MixerTrigger.Mute);
        }

        public void ReduceMusic(bool reduce)
        {
            if (_reduceMusic == reduce)
            {
                return;
            }
            _reduceMusic = reduce;
            Fire(MixerTrigger.ReduceMusic);
        }

        private static void LogTransition(Transition transition)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Audio, string.Format("Audio mixer transition. {0} -> {1}", transition.Source, transition.Destination));
        }
    }
}
