/*
 * Bridges the notification service and the NotificationBar. On registration it subscribes to new
 * notifications and also replays those already in the service's queue, so earlier ones still get
 * displayed. Each notification type is mapped to a prefab name through the injected dictionary.
 * The prefab is then loaded asynchronously from the bundle that the bar's asset registry names,
 * and the loaded prefab goes to the bar. When the bar actually shows the widget, the service's
 * HandleNotification receives the widget's Setup as a callback.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.notification.api;
using com.telrania.dice.legends.service.notification.impl.notification;
using com.telrania.dice.legends.view.overlay.notification;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.notification
{
    public class NotificationBarMediator : EventMediator
    {
        [Inject]
        public INotificationService NotificationService { get; set; }
        
        [Inject]
        public IAssetProvider AssetProvider { get; set; }
        
        [Inject]
        public NotificationBar View { get; set; }
        
        [Inject]
        public IDictionary<Type, string> Prefabs { get; set; }
        
        public override void OnRegister()
        {
            NotificationService.NotificationReceived += ShowNotification;
            foreach (var notification in NotificationService.NotificationQueue)
                ShowNotification(notification.GetType());
        }

        public override void OnRemove()
        {
            NotificationService.NotificationReceived -= ShowNotification;
        }
        
        private void ShowNotification(Type notificationType)
        {
            // A type with no entry in Prefabs throws KeyNotFoundException here.
            var prefabName = Prefabs[notificationType];
            AssetProvider.LoadAsset<GameObject>(prefabName, View.AssetRegistry.GetAssetBundle(prefabName), p => ShowNotification(p, notificationType));
        }
        
        private void ShowNotification(GameObject prefab, Type notificationType)
        {
            // The load completes later, possibly after the bar has been destroyed. Unity's
            // overloaded == makes a destroyed View compare equal to null, so the result is
            // dropped.
            if (View == null) return;
            
            // This handler runs only when the bar puts the widget on screen, which may come after
            // queued notifications ahead of it.
            View.ShowNotification(prefab, w => NotificationService.HandleNotification(w.Setup, notificationType, true));
        }
    }
}
