/*
 * Defines the StrangeIoC signals for scene changes: both the synchronous and the async load carry
 * a Scene, while unload carries nothing.
 */
namespace com.telrania.dice.legends {
    using strange.extensions.signal.impl;
    using com.telrania.dice.legends.service.network.api;

    public class SceneSignal {

        public class LoadSceneAsync : Signal<Scene> { }
        public class LoadScene : Signal<Scene> { }
        public class UnloadScene : Signal { }
    }
}
