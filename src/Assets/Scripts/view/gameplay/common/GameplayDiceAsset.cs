/*
 * A ScriptableObject holding the prefab used for dice on the table and an array of sprites, both
 * set in the inspector and read through getter-only properties, with AssetName as a public string
 * constant.
 */
using UnityEngine;

namespace com.telrania.dice.legends.Assets.Scripts.view.gameplay.common
{
    public class GameplayDiceAsset : ScriptableObject
    {
        public const string AssetName = "Dice";
        
        [SerializeField]
        private GameObject _tableDicePrefab;

        [SerializeField]
        private Sprite[] _selectedDiceSprite;

        public GameObject TableDicePrefab
        {
            get { return _tableDicePrefab; }
        }

        /// <summary>
        /// The getter hands out the serialized array itself, so callers can change its elements but
        /// cannot replace the array.
        /// </summary>
        public Sprite[] SelectedDiceSprite
        {
            get { return _selectedDiceSprite; }
        }
    }
}
