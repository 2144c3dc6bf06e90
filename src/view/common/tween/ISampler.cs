namespace com.telrania.dice.legends.view.common.tween
{
    /// <summary>
    /// Sampler. Used to sample custom timelines, fx and tweens
    /// </summary>
    public interface ISampler
    {
        /// <summary>
        /// Samples specific t-value (0 - 1 normalized time)
        /// </summary>
        void Sample(float t);
    }
}
