/*
 * Asks the gift service for the user's gift stats and then for the gift list, and finishes without
 * waiting for either answer.
 */
using com.telrania.dice.legends.service.gift.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class RequestGiftsStateCommand : Command
    {
        [Inject] public IGiftService GiftsService { get; set; }
        [Inject] public IGiftsModel GiftsModel { get; set; }

        public override void Execute()
        {
            GiftsService.GetUserStat();
            GiftsService.GetList();
        }
    }
}
