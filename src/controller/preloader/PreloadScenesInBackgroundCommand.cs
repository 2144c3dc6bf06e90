/*
 * Records a loading screen hit and hands the scene names in the event data to the background
 * preloader. The command finishes at once and does not wait for the preload.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.preloader
{
    public class PreloadScenesInBackgroundCommand : EventCommand
    {
        [Inject]
        public IBackgroundPreloader BackgroundPreloader { get; set; }

        public override void Execute()
        {
            GoogleAnalytics.Client.SendScreenHit("Loading_PreloadScenesInBackgroundCommand");
            var scenes = (IEnumerable<string>) evt.data;
            BackgroundPreloader.PreloadScenes(scenes);
        }
    }
}
