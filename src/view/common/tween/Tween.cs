using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
    /// <summary>
    /// Moves a value from L0 to L1 over the duration while enabled and hands it to every
    /// TweenSampler on the same object. Progress runs from 0 to 1.
    /// </summary>
    public class Tween : MonoBehaviour
    {
        [SerializeField]
        private float _duration = 1f;

        public float L0 { get; private set; }

        public float L1 { get; private set; }

        public float Progress { get; private set; }

        public float Value
        {
            get { return L0 + (L1 - L0) * Progress; }
        }

        /// <summary>
        /// Sets both ends and shows the value at the present progress.
        /// </summary>
        public void Setup(float l0, float l1)
        {
            L0 = l0;
            L1 = l1;
            Sample();
        }

        /// <summary>
        /// Starts again from L0.
        /// </summary>
        public void Reset()
        {
            Progress = 0f;
            enabled = true;
            Sample();
        }

        /// <summary>
        /// Jumps to L1 and stops.
        /// </summary>
        public void Complete()
        {
            Progress = 1f;
            Sample();
            enabled = false;
        }

        public void Update()
        {
            if (Progress >= 1f)
                return;
            Progress = _duration > 0f ? Mathf.Clamp01(Progress + Time.deltaTime / _duration) : 1f;
            Sample();
        }

        private void Sample()
        {
            foreach (var sampler in GetComponents<TweenSampler>())
                sampler.Sample(Value);
        }
    }
}
