/*
 * Checks whether the running client is older than the latest release version in the server config.
 * When it is, the command dispatches the new-version signal and fails. Retain and Release both run
 * within this one synchronous call.
 */
using GoogleAnalytics;
using strange.extensions.command.impl;
using com.telrania.dice.legends.model.config;
using System;

namespace com.telrania.dice.legends.controller.application {
    public class CheckLatestClientVersionCommand : Command {
        [Inject]
        public ApplicationSignal.NewVersion NewVersionSignal { get; set; }


        public override void Execute() {
            Client.SendScreenHit("Loading_CheckLatestClientVersionCommand");
            Retain();

            string latestVersion = RuntimeConfig.NetworkConfig.GetServerVariable<string>(ServerVariables.LatestReleaseVersionClient);

            if (CompareVersions(RuntimeConfig.VersionLabel, latestVersion) < 0) {
                NewVersionSignal.Dispatch();
                Fail();
            }

            Release();
        }

        private static int CompareVersions(string current, string latest) {
            try {
                return new Version(current).CompareTo(new Version(latest));
            } catch (Exception) {
                // Runs when either string is not a valid System.Version, such as "1.2-beta" or
                // null. Strings are then compared ordinally, so "1.10" sorts below "1.9". A null
                // latest version sorts below any current label, so no update is signalled.
                return string.Compare(current, latest, StringComparison.Ordinal);
            }
        }

    }
}
