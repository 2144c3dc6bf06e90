/*
 * Shows a UI prefab while its animator state is active. Entering instantiates it under the
 * animator's transform, then rotates and anchors it. Leaving destroys it. Instance carries the
 * created object between the two calls and is what subclasses configure.
 */
namespace com.telrania.dice.legends.ftue
{
    using System;
    using UnityEngine;

    public class ShowPopup : StateMachineBehaviour
    {
        public enum AnchorType
        {
            Left,
            Top,
            Right,
            Bottom
        }

        [SerializeField] private GameObject _prefab;
        [SerializeField] public AnchorType Anchor = AnchorType.Bottom;
        [SerializeField] public Vector2 Position;
        [SerializeField] public float Angle;

        protected GameObject Instance;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Instance = Instantiate(_prefab);
            var instanceTransform = Instance.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout values instead of its world position,
            // and making it the last sibling draws it above the parent's other children.
            instanceTransform.SetParent(animator.transform, false);
            instanceTransform.SetAsLastSibling();

            // Rotates about the screen-facing Z axis by Angle degrees.
            instanceTransform.rotation = Quaternion.AngleAxis(Angle, Vector3.forward);

            SetAnchoredPosition(instanceTransform, Anchor, Position);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Destroy(Instance);
        }

        private static void SetAnchoredPosition(RectTransform transform, AnchorType anchorType, Vector2 position)
        {
            // Both anchors share one point, so the popup keeps its own size and Position is an
            // offset from that point. For example, Right gives (1, 0.5), and Position (-20, 0)
            // places the pivot 20 units left of the middle of the parent's right edge.
            transform.anchorMin = transform.anchorMax = GetAnchor(anchorType);
            transform.anchoredPosition = position;
        }

        /// <summary>
        /// The Vector2 results widen to Vector3 with z set to 0, and the z is dropped again when
        /// the value is assigned to the anchors.
        /// </summary>
        private static Vector3 GetAnchor(AnchorType anchorType)
        {
            switch (anchorType)
            {
                case AnchorType.Left:
                    return new Vector2(0,0.5f);
                case AnchorType.Top:
                    return new Vector2(0.5f,1);
                case AnchorType.Right:
                    return new Vector2(1,0.5f);
                case AnchorType.Bottom:
                    return new Vector2(0.5f,0);
                default:
                    // Only reached for a value outside the four named members, such as an integer
                    // cast to AnchorType.
                    throw new ArgumentOutOfRangeException("anchorType", anchorType, null);
            }
        }
    }
}
