using UnityEngine;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// Plays a one-shot particle effect, such as the coins burst of a collected bonus, by
    /// showing the effect object afresh: the particle systems under it play when it is enabled.
    /// </summary>
    public class ParticleSystemController : MonoBehaviour {
        [SerializeField]
        private GameObject _effect;

        public void EmitParticles() {
            _effect.SetActive(false);
            _effect.SetActive(true);
        }
    }
}
