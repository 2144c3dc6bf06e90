using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
    /// <summary>
    /// Shows the value of the Tween on the same object.
    /// </summary>
    public abstract class TweenSampler : MonoBehaviour
    {
        public abstract void Sample(float value);
    }
}
