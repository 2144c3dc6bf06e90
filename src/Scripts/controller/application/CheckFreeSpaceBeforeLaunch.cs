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
            long availableSpace;

            try
            {
                availableSpace = DiskUtils.CheckAvailableSpace(true);
            }
            catch (System.Exception e)
            {
                DlLogger.LogException(e);
                return;
            }

            // Megabytes on both sides: the cache already holds part of what the app needs.
            long occupiedSpace = Caching.spaceOccupied / (1024L * 1024L);

            // Needs at least 65 MB minus the cached megabytes for SD quality; a large cache lowers
            // the limit, even below zero.
            bool isNotEnoughSD = RuntimeConfig.CurrentQuality == TextureQuality.Quality.SD.ToString() && availableSpace < (65L - occupiedSpace);

            // LD needs 40 MB minus the cached megabytes; any other quality setting never triggers
            // the error.
            bool isNotEnoughLD = RuntimeConfig.CurrentQuality == TextureQuality.Quality.LD.ToString() && availableSpace < (40L - occupiedSpace);
           
            if (isNotEnoughSD || isNotEnoughLD)
                LoadingErrorSignal.Dispatch("Not enough disk space\nfor launch app");
        }
    }
}
