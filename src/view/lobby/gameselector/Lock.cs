/*
 * Padlock over a locked game card, showing the required level and hanging on a hinge joint.
 */
using UnityEngine;
using TMPro;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class Lock : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private HingeJoint _hingeJoint;

        public bool Unlocked { get; private set; }

        public void Unlock()
        {
            // The break force goes to -1, and Unlocked lets the card call this only once.
            _hingeJoint.breakForce = -1f;
            Unlocked = true;
        }

        public void SetLevel(int value)
        {
            _level.text =value.ToString("N0");
        }
    }
}
