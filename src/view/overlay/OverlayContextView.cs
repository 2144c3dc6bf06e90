/*
 * Keeps one overlay canvas alive across scene loads. The first instance marks itself persistent
 * and starts an OverlayContext, while any later instance destroys itself before starting a
 * context. After each active scene change it gives the canvas a camera, found at that moment,
 * whose culling mask includes the UI layer.
 */
using System.Linq;
using com.telrania.dice.legends.view.overlay.notification;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.telrania.dice.legends.view.overlay
{
    [RequireComponent(typeof(Canvas))]
    public class OverlayContextView : ContextView
    {
        public OverlayContextView()
        {
            
        }
        
        protected void Awake()
        {
            // The count includes this object, so more than one means another overlay already
            // exists.
            if (FindObjectsOfType<OverlayContextView>().Length > 1)
            {
                Destroy(gameObject);
                // Returning here keeps the duplicate from starting a second context or subscribing
                // to scene changes.
                return;
            }

            DontDestroyOnLoad(gameObject);
            context = new OverlayContext(this, true);
            context.Start();

            SceneManager.activeSceneChanged += FindAndMapCamera;
        }

        protected void OnDestroy()
        {
            SceneManager.activeSceneChanged -= FindAndMapCamera;
        }

        private void FindAndMapCamera(UnityEngine.SceneManagement.Scene scene1, UnityEngine.SceneManagement.Scene scene2)
        {
            // With the UI layer at index 5 the mask bit is 1 << 5 = 32. The first camera found
            // with that bit is used, and null is assigned when none has it.
            var sceneUiCamera = FindObjectsOfType<Camera>().FirstOrDefault(c => (c.cullingMask & (1 << LayerMask.NameToLayer("UI"))) > 0);
            GetComponent<Canvas>().worldCamera = sceneUiCamera;
        }
    }
}
