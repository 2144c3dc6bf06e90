namespace com.telrania.dice.legends.view.ftue
{
    using com.telrania.dice.legends.service.ftue;
    using strange.extensions.mediation.impl;

    /// <summary>
    /// Keeps the tutorial service in step with a tutorial controller: checkpoints are stored as the
    /// tutorial's state, completion passes the tutorial.
    /// </summary>
    public class TutorialControllerMediator : Mediator
    {
        [Inject]
        public TutorialController View { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.CheckpointReached += OnCheckpointReached;
            View.Completed += OnCompleted;
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.CheckpointReached -= OnCheckpointReached;
            View.Completed -= OnCompleted;
        }

        private void OnCheckpointReached(int stateNameHash)
        {
            TutorialService.SetTutorialState(View.Name, stateNameHash);
        }

        private void OnCompleted()
        {
            TutorialService.PassTutorial(View.Name);
        }
    }
}
