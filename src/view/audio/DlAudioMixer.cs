/*
 * View that wraps a Unity AudioMixer and switches instantly to a snapshot chosen by name, logging
 * an error when none has that name.
 */
using System;
using com.telrania.dice.legends.model.audio;
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace com.telrania.dice.legends.view.audio
{
    public class DlAudioMixer : View
    {
        public enum MixerChannel
        {
            Music,
            Sfx
        }

        [SerializeField] private AudioMixer _audioMixer;

        public void SetAudioMixerSnapshot(string snapshotName)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Audio, "Toggle audio mixer snapshot: " + snapshotName);
            var targetSnapshotCoverage = _audioMixer.FindSnapshot(snapshotName);

            // An unknown name leaves the snapshot null, so the call throws and the catch logs the
            // name.
            try
            {
                // A time of 0 seconds makes the transition instant.
                targetSnapshotCoverage.TransitionTo(0f);
            }
            catch (NullReferenceException)
            {
                DlLogger.LogError("Snapshot not found " + snapshotName);
            }
        }        
    }
}
