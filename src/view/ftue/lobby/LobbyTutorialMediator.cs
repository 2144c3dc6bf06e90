/*
 * Starts the lobby tutorial once the lobby's Setup signal fires. If the service marks the tutorial
 * as passed, the mediator removes it. Otherwise it scrolls the lobby to the tutorial's position
 * and either resumes from a saved checkpoint or starts from the beginning.
 */
namespace com.telrania.dice.legends.view.ftue.lobby
{
    using UnityEngine;
    using signal = com.telrania.dice.legends.view.lobby.LobbySignal;

    public class LobbyTutorialMediator : TutorialControllerMediator
    {
        [Inject]
        public signal.Setup SetupSignal { get; set; }

        [Inject]
        public signal.ScrollLobby ScrollLobbySignal { get; set; }

        public LobbyTutorialController LobbyTutorial
        {
            get { return (LobbyTutorialController) View; }
        }

        public override void OnRegister()
        {
            base.OnRegister();

            SetupSignal.AddListener(OnLobbySetup);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Pairs with the AddListener in OnRegister, so the handler stops running after this
            // mediator is removed.
            SetupSignal.RemoveListener(OnLobbySetup);
        }

        public void OnLobbySetup()
        {
            // Checked first, so a passed tutorial neither scrolls the lobby nor reads any saved
            // state.
            if (TutorialService.IsPassed(View.Name))
            {
                Destroy(gameObject);
                return;
            }

            ScrollLobbySignal.Dispatch(LobbyTutorial.ScrollPosition);

            int checkpoint;
            // The checkpoint value is used only when GetTutorialState returns true.
            if (TutorialService.GetTutorialState(View.Name, out checkpoint))
            {
                View.LoadCheckpoint(checkpoint);
            }
            else
            {
                View.StartTutorial();
            }
        }
    }
}
