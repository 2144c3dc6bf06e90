/*
 * Asks the feature model to request its state. No Retain is called, so the command completes at
 * once without waiting for a reply.
 */
using com.telrania.dice.legends.model.application;

using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.application {
    public class RequestFeatureListCommand : Command {

        [Inject]
        public IFeatureModel FeatureModel { get; set; }

        public override void Execute() {
            FeatureModel.RequestState();
        }
    }
}
