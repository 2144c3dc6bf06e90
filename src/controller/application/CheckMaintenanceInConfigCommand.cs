/*
 * Reads the maintenance flag from the server variables of the parsed network config. If it is
 * true, the command dispatches the maintenance signal with code "1" and fails. If it is false, the
 * command just completes. Retain and Release wrap a synchronous check.
 */
using GoogleAnalytics;
using strange.extensions.command.impl;
using com.telrania.dice.legends.model.config;

namespace com.telrania.dice.legends.controller.application {
    public class CheckMaintenanceInConfigCommand : Command {
        [Inject]
        public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }


        public override void Execute() {
            Client.SendScreenHit("Loading_CheckMaintenanceInConfigCommand");
            Retain();

            bool maintenanceMode = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.MaintenanceMode);

            if (maintenanceMode) {

                MaintenanceModeSignal.Dispatch("1");
                Fail();
            }

            Release();
        }

    }
}
