using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    /// <summary>
    /// Mediator of the mega bonus popup; the popup has nothing to fill or report yet.
    /// </summary>
    public class MegabonusPopupMediator : Mediator
    {
        [Inject]
        public MegabonusDialogView View { get; set; }
    }
}
