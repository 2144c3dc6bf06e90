/*
 * Wires the roll and save buttons, and a touch on the cup, to tutorial actions. Both buttons start
 * disabled, and their interactable flag is the gate: each handler checks it and clears it before
 * acting, so a second click before the button is enabled again does nothing. The tutorial is found
 * in the scene on first use and kept.
 */
namespace com.telrania.dice.legends.view.ftue.gameplay
{
    using com.telrania.dice.legends.model.game.tutorial;
    using com.telrania.dice.legends.view.gameplay.components;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    /// <summary>
    /// Controls of the tutorial match. The tutorial's steps enable the buttons; a roll passes the
    /// step (the next step rolls its own dice), a collect banks the selected dice locally and passes
    /// the step.
    /// </summary>
    public class TutorialControlsMediator : EventMediator
    {
        [Inject]
        public ITutorialGameplayModel TutorialGameplayModel { get; set; }

        [Inject]
        public ControlsBar View { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        private GameplayTutorial _tutorial;

        private GameplayTutorial Tutorial
        {
            get
            {
                if (_tutorial == null)
                {
                    // A destroyed tutorial also compares equal to null in Unity, so it is looked
                    // up again rather than reused.
                    _tutorial = Object.FindObjectOfType<GameplayTutorial>();
                }
                return _tutorial;
            }
        }

        public override void OnRegister()
        {
            base.OnRegister();

            View.ButtonRoll.onClick.AddListener(OnButtonRoll);
            View.ButtonSave.onClick.AddListener(OnButtonSave);
            // Nothing can be rolled or saved until a step enables these buttons.
            View.ButtonRoll.interactable = false;
            View.ButtonSave.interactable = false;

            TableView.TouchCup += OnTouchCup;
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.ButtonRoll.onClick.RemoveListener(OnButtonRoll);
            View.ButtonSave.onClick.RemoveListener(OnButtonSave);

            TableView.TouchCup -= OnTouchCup;
        }

        private void OnButtonRoll()
        {
            // A touch on the cup also comes through here, so this check is what ignores the cup
            // while rolling is not allowed.
            if (!View.ButtonRoll.interactable)
            {
                return;
            }

            View.ButtonRoll.interactable = false;
            TableView.ShakeCup(false);
            Tutorial.PassCurrentStep();
        }

        private void OnButtonSave()
        {
            if (!View.ButtonSave.interactable)
            {
                View.PlayAlert();
                return;
            }

            // With CanCollect off, the button stays enabled and the step is not passed, so a later
            // click can still collect once collecting is allowed again.
            if (!Tutorial.CanCollect)
            {
                return;
            }

            // The button is disabled before collecting so a repeat click cannot collect twice; the
            // model banks the dice before the step passes.
            View.ButtonSave.interactable = false;
            TutorialGameplayModel.CollectDice();
            Tutorial.PassCurrentStep();
        }

        private void OnTouchCup()
        {
            OnButtonRoll();
        }
    }
}
