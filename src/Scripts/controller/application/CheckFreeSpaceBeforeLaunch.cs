using com.telrania.dice.legends.util;
using SimpleDiskUtils;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.Scripts.controller.application
{
    public class CheckFreeSpaceBeforeLaunch : Command
    {
        [Inject]
        public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }

        public override void Execute()
        {
            // The second call inside try overwrites this one, but this first call has no try
            // around it, so a failure here escapes the handler.
            long availableSpace = DiskUtils.CheckAvailableSpace(true);

            try
            {
                availableSpace = DiskUtils.CheckAvailableSpace(true);
            }
            catch (System.Exception e)
            {
                DlLogger.LogException(e);
                return;
            }

            // Needs at least 65 minus Caching.spaceOccupied for SD quality; a large cache lowers
            // the limit, even below zero.
            bool isNotEnoughSD = RuntimeConfig.CurrentQuality == TextureQuality.Quality.SD.ToString() && availableSpace < (65L - Caching.spaceOccupied);

            // LD needs 40 minus Caching.spaceOccupied; any other quality setting never triggers
            // the error.
            bool isNotEnoughLD = RuntimeConfig.CurrentQuality == TextureQuality.Quality.LD.ToString() && availableSpace < (40L - Caching.spaceOccupied);
           
            if (isNotEnoughSD || isNotEnoughLD)
                LoadingErrorSignal.Dispatch("Not enough disk space\nfor launch app");
        }
    }
}
