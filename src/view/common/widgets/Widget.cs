/*
 * Names the kinds of widget that can be shown, among them profiles, settings, dialogs, popups and
 * a payment page. The values are implicit and count from zero in declaration order, so UserProfile
 * is 0 and InappMessage is 29.
 */
namespace com.telrania.dice.legends.view.common.widgets
{
    public enum Widget
    {
        UserProfile,
        IngameUserProfile,
        Settings,
        Dialog,
        ErrorPopup,
        MaintenancePopup,
        CountdownTimer,
        SimplePopup,
        WinHeadToHeadPopup,
        LoseHeadToHeadPopup,
        WinJackpotPopup,
        LoseJackpotPopup,
        EndTournamentRoundPopup,
        FinishTournamentIngamePopup,
        EndJackpotRoundDialog,
        FinishJackpotTutorialPopup,
        MegabonusPopup,
        GiftsPopup,
        LeaderboardPopup,
        PaymentPage,
        PurchaseSuccess,
        WaitingOpponent,
        ContextMenu,
        FbConnect,
        FbSuccess,
        FbReminder,
        HelpPopup,
        AboutPopup,
        JackpotTop100,
        /// <summary>
        /// Adding new members after this one keeps the existing numbers, while inserting one
        /// earlier shifts every later value.
        /// </summary>
        InappMessage

    }
}
