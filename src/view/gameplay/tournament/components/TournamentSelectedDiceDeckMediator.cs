/*
 * Extends SelectedDiceDeckMediator so that in tournament games the deck view's DiceClick also
 * reaches OnDiceClick. The handler is attached after base registration and detached after base
 * removal.
 */
using com.telrania.dice.legends.view.gameplay.components;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament.components
{
    public class TournamentSelectedDiceDeckMediator : SelectedDiceDeckMediator
    {
        public TournamentSelectedDiceDeckMediator()
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
            View.DiceClick += OnDiceClick;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.DiceClick -= OnDiceClick;
        }
    }
}
