/*
 * Places table dice on randomly chosen animated bones and plays one of several roll animations.
 * Each bone carries at most one die per roll, and the animator is sped up in Awake.
 */
using com.telrania.dice.legends.view.gameplay.components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.common.components.table
{
    [RequireComponent(typeof(Animator))]
    public class TableDiceController : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _bones = default(Transform[]);
        [SerializeField]
        private int _animationCount = 0;

        private Animator _animator;

        public void Awake()
        {
            _animator = GetComponent<Animator>();
            _animator.speed = 1.7f;
        }

        public void ActivateDie(int index)
        {
            // index is one-based: ActivateDie(1) shows _bones[0].
            _bones[index - 1].gameObject.SetActive(true);
        }

        public void RollDice(IEnumerable<TableDie> dice)
        {
            var bones = _bones.ToList();
            foreach (var die in dice)
            {
                // Picking from a shrinking copy gives every die a distinct bone, so the number of
                // dice must not exceed the bone count.
                var bone = bones[UnityEngine.Random.Range(0, bones.Count)];
                bones.Remove(bone);
                die.transform.SetParent(bone, false);
                // The bone itself is hidden after the die is parented to it.
                bone.gameObject.SetActive(false);
            }
            // Animator states are named "Roll 0" to "Roll N-1". The integer Random.Range excludes
            // its upper bound, so with _animationCount 3 the result is 0, 1 or 2.
            _animator.Play("Roll " + UnityEngine.Random.Range(0, _animationCount), 0, 0);
        }
    }
}
