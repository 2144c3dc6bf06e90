using strange.extensions.context.impl;

namespace com.telrania.dice.legends.view.debug
{
    /// <summary>
    /// Root of the Debug scene.
    /// </summary>
    public class DebugContextView : ContextView
    {
        public void Awake()
        {
            context = new DebugContext(this, true);
            context.Start();
        }
    }
}
