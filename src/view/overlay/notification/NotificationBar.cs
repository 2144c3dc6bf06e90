/*
 * Displays notifications one at a time, each for _timeToLive seconds. ShowNotification either
 * shows the prefab at once or queues it. LateUpdate counts the timer down every frame and, once it
 * reaches zero, dequeues and shows the next one. Showing instantiates the prefab under the bar and
 * hands its IWidget to the caller's callback. It also schedules the instance's destruction after
 * the same time span, so each notification leaves as the next one may appear.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Assertions;

namespace com.telrania.dice.legends.view.overlay.notification
{
    public class NotificationBar : View
    {
        [SerializeField]
        private AssetRegistry _prefabRegistry;
        [SerializeField]
        private float _timeToLive;

        /// <summary>
        /// Starts at zero so the first notification shows immediately. While nothing is shown it
        /// keeps falling below zero, which is harmless because only its sign is checked.
        /// </summary>
        private float _timeLeft;
        private readonly Queue<Notification> _notificationQueue = new Queue<Notification>();

        public AssetRegistry AssetRegistry { get { return _prefabRegistry; } }
        
        public void LateUpdate()
        {
            _timeLeft -= Time.deltaTime;
            // With _timeToLive 3, the next notification is dequeued on the first frame after about
            // 3 seconds have elapsed; at most one is dequeued per frame.
            if (_timeLeft > 0 || _notificationQueue.Count == 0) return;
            
            var nextNotification = _notificationQueue.Dequeue();
            ShowNotification(nextNotification);
        }

        public void ShowNotification(GameObject prefab, Action<IWidget> onShow)
        {
            var notification = new Notification(prefab, onShow);

            // Shows at once only when the queue is empty and none is on screen; otherwise it waits
            // its turn in the queue.
            if (_notificationQueue.Count == 0 && _timeLeft <= 0)
                ShowNotification(notification);
            else
                _notificationQueue.Enqueue(notification);
        }
        
        private void ShowNotification(Notification notification)
        {
            var instance = Instantiate(notification.Prefab);
            instance.transform.SetParent(transform, false);
            var widget = instance.GetComponent<IWidget>();
            // The widget is null if the prefab has no IWidget component, and the callback receives
            // that null.
            notification.OnShow(widget);
            
            // Resetting the timer here is what holds back both the queue and direct display until
            // this notification expires.
            _timeLeft = _timeToLive;
            Destroy(instance, _timeToLive);
        }

        /// <summary>
        /// Pairs a prefab with its callback, so the callback runs only when the notification is
        /// actually shown, not when it is queued.
        /// </summary>
        private class Notification
        {
            public readonly GameObject Prefab;
            public readonly Action<IWidget> OnShow;

            public Notification(GameObject prefab, Action<IWidget> onShow)
            {
                Prefab = prefab;
                OnShow = onShow;
            }
        }
    }
}
