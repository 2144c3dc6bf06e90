/*
 * Loads the asset bundle manifest for the current platform and keeps the command retained until
 * the loader reports completion. If the manifest is already present or already loading, the
 * command ends at once without retaining. When the completed loader carries an error, it
 * dispatches the maintenance-mode signal and fails the command. Either way it releases.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.assetbundle {

  public class LoadAssetBundleManifestCommand : EventCommand {
    [Inject]
    public IAssetBundleProxy AssetBundleProxy { get; set; }
    [Inject]
    public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }

    [Inject]
    public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }

    private IAssetLoader _loader;

    public override void Execute() {
      // This guard makes repeat executions no-ops, so a second run can't start a parallel manifest
      // load, and it returns before Retain.
      if (AssetBundleProxy.Manifest != null || AssetBundleProxy.IsBundleLoading(RuntimeConfig.CurrentPlatform)) {
        return;
      }

      DlLogger.LogInfo(DlLogger.LogCategory.Preloading, "loading asset bundle manifest");
      Retain();
      _loader = AssetBundleProxy.LoadManifest(RuntimeConfig.CurrentPlatform);
      // The handler is attached after LoadManifest returns; OnLoadingComplete reads the error from
      // this same stored loader.
      _loader.Complete += OnLoadingComplete;
    }

    private void OnLoadingComplete(object asset) {
      // Detaching first keeps the loader from holding a reference to this finished command.
      _loader.Complete -= OnLoadingComplete;
      DlLogger.LogInfo(DlLogger.LogCategory.Preloading, "Asset bundle manifest loaded.");
      if (!string.IsNullOrEmpty(_loader.Error)) {
        DlLogger.LogInfo(DlLogger.LogCategory.Preloading, "Asset bundle manifest error:" + _loader.Error);
        MaintenanceModeSignal.Dispatch("6");
        // Fail is called before Release, so the sequence sees the failure when the command ends.
        Fail();
      }
      Release();
    }
  }
}
