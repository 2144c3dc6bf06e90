/*
 * Plays one-shot gameplay sound effects through the object's AudioSource. Awake maps each
 * GameplaySound value to an inspector-assigned clip, and PlaySound looks up and plays the clip for
 * a requested value.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.common.components.sfx
{
    [RequireComponent(typeof(AudioSource))]
    public class GameplaySfx : View
    {
        [SerializeField]
        private AudioClip _collectDice = default(AudioClip);
        [SerializeField]
        private AudioClip _playerTurn = default(AudioClip);
        [SerializeField]
        private AudioClip _bonusRound = default(AudioClip);
        [SerializeField]
        private AudioClip _diceClick = default(AudioClip);
        /// <summary>
        /// Indexed by position in Awake: element 0 is the one-die shake, 1 the three-dice shake and
        /// 2 the six-dice shake, so the array needs at least three entries.
        /// </summary>
        [SerializeField]
        private AudioClip[] _shakerSounds = default(AudioClip[]);

        private IDictionary<GameplaySound, AudioClip> _soundMap = default(IDictionary<GameplaySound, AudioClip>);
        private AudioSource _audioSource;

        protected override void Awake()
        {
            base.Awake();
            _audioSource = GetComponent<AudioSource>();

            // The map is built in Awake from the serialized fields, so PlaySound can only be
            // called after Awake has run.
            _soundMap = new Dictionary<GameplaySound, AudioClip>()
            {
                { GameplaySound.CollectDice, _collectDice},
                { GameplaySound.PlayerTurn, _playerTurn},
                { GameplaySound.BonusRound, _bonusRound},
                { GameplaySound.DiceClick, _diceClick},

                { GameplaySound.ShakeOneDice, _shakerSounds[0]},
                { GameplaySound.ShakeThreeDice, _shakerSounds[1]},
                { GameplaySound.ShakeSixDice, _shakerSounds[2]}
            };
        }

        public void PlaySound(GameplaySound sound)
        {
            // Requesting a GameplaySound with no entry in the map throws KeyNotFoundException.
            // PlayOneShot lets a new clip overlap one that is still playing.
            _audioSource.PlayOneShot(_soundMap[sound]);
        }
    }
}
