/*
 * Manages the dice shown on the table. It builds dice from the current player's asset, rolls them
 * through TableDiceController, and tracks which dice are hidden. A die is in play while its
 * GameObject is active and counts as selected once hidden. Touches are hit-tested against dice
 * first and the cup second. Changes to the die set raise DiceChanged.
 */
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.common.components.table;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.components
{
    [RequireComponent(typeof(IGameObjectFactory))]
    public class TableView : MonoBehaviour
    {
        /// <summary>
        /// Number of instances PoolDiceAssets creates per asset.
        /// </summary>
        private const int DiceCount = 6;

        [SerializeField]
        private TableDiceController _diceController = default(TableDiceController);
        [SerializeField]
        private GameObject _cup = default(GameObject);

        private IGameObjectFactory _gameObjectFactory;
        private Animator _cupAnimator;
        private Camera _camera;
        /// <summary>
        /// Assets keyed by owner. SetCurrentPlayerAssets throws KeyNotFoundException for an owner
        /// that was never pooled.
        /// </summary>
        private IDictionary<IUserModel, GameplayDiceAsset> _diceAssets;

        private IList<TableDie> _dice;

        private GameplayDiceAsset _currentDiceAsset;

        public event Action<TableDie> TouchDice;
        public event Action TouchCup;

        public event Action DiceChanged;

        public void Awake()
        {
            _cupAnimator = _cup.GetComponent<Animator>();
            _dice = new List<TableDie>(6);
            _camera = FindObjectOfType<Camera>();
            _gameObjectFactory = GetComponent<IGameObjectFactory>();
            _diceAssets = new Dictionary<IUserModel, GameplayDiceAsset>();
        }

        /// <summary>
        /// Six instances of the prefab are created under this transform and each is handed back
        /// through DestroyInstance(prefab, ...) before the asset is recorded for owner.
        /// </summary>
        public void PoolDiceAssets(IUserModel owner, GameplayDiceAsset asset)
        {
            var prefab = asset.TableDicePrefab;
            var dice = new GameObject[DiceCount];

            for (int i = 0; i < DiceCount; i++)
                dice[i] = _gameObjectFactory.Create(prefab, transform, true);

            for (int i = 0; i < DiceCount; i++)
                _gameObjectFactory.DestroyInstance(prefab, dice[i]);

            _diceAssets[owner] = asset;
        }

        public void ShakeCup(bool enable)
        {
            _cupAnimator.SetBool("CallToRoll", enable);
        }

        public void SetCurrentPlayerAssets(IUserModel player)
        {
            _currentDiceAsset = _diceAssets[player];
        }

        /// <summary>
        /// Makes the active dice match the faces passed in. Each requested face consumes one active
        /// die of that face if one exists. Otherwise a hidden die of that face is shown again.
        /// Active dice left over are hidden. For example, with active [2,4] and hidden [6], faces
        /// [4,6] keep 4, show 6 and hide 2.
        /// </summary>
        public void SetTableDice(IEnumerable<int> dice)
        {
            var activeDie = _dice.Where(d => d.isActiveAndEnabled).ToList();
            var disabledDie = _dice.Where(d => !d.isActiveAndEnabled).ToList();

            foreach (var die in dice)
            {
                var active = activeDie.FirstOrDefault(d => d.Face == die);
                if (active != null)
                {
                    activeDie.Remove(active);
                    continue;
                }

                // First throws InvalidOperationException if no hidden die has the face, so every
                // face passed in must belong to a die on the table.
                var disabled = disabledDie.First(d => d.Face == die);
                disabledDie.Remove(disabled);
                DeselectDie(disabled);
            }

            foreach (var die in activeDie)
                SelectDie(die);
        }

        public TableDie CreateDice(int faceValue)
        {
            var instance = _gameObjectFactory.Create(_currentDiceAsset.TableDicePrefab, transform, true);
            var tableDie = instance.GetComponent<TableDie>();
            tableDie.SetFace(faceValue);

            _dice.Add(tableDie);

            if (DiceChanged != null) DiceChanged();
            return tableDie;
        }

        public void RollDice(IEnumerable<int> dice)
        {
            // ToList forces every CreateDice call to run before the list is handed to the
            // controller, so all dice exist before they are placed on bones.
            _dice = dice.Select(d => CreateDice(d)).ToList();
            _diceController.RollDice(_dice);

            // The cup shake starts at the same time as the dice roll.
            _cupAnimator.Play("Shake_1");
        }

        public IEnumerable<TableDie> GetDice()
        {
            return _dice;
        }

        /// <summary>
        /// Each die is matched at most once, and faces with no free die are dropped. For example,
        /// faces [5,5,5] with two 5s on the table return two dice.
        /// </summary>
        public IEnumerable<TableDie> GetDice(IEnumerable<int> faces)
        {
            var diceList = new List<TableDie>();
            foreach (var die in faces.Select(f => _dice.FirstOrDefault(d => d.Face == f && !diceList.Contains(d))))
                diceList.Add(die);

            return diceList.Where(d => d != null);
        }

        public void SelectDie(TableDie die)
        {
            die.gameObject.SetActive(false);

            if (DiceChanged != null) DiceChanged();
        }

        public void DeselectDie(TableDie die)
        {
            die.gameObject.SetActive(true);
            if (DiceChanged != null) DiceChanged();
        }

        public void SelectDie(int faceValue)
        {
            TableDie die;
            try
            {
                // Only an active die can be selected. If none has the face, an error is logged and
                // nothing changes.
                die = _dice.First(d => d.gameObject.activeSelf && d.Face == faceValue);
            }
            catch (InvalidOperationException)
            {
                Debug.LogError("Fail deselect die " + faceValue);
                return;
            }

            SelectDie(die);
        }

        public void DeselectDie(int faceValue)
        {
            TableDie die;
            try
            {
                die = _dice.First(d => !d.gameObject.activeSelf && d.Face == faceValue);
            }
            catch (InvalidOperationException)
            {
                Debug.LogError("Fail deselect die " + faceValue);
                return;
            }

            DeselectDie(die);
        }

        public void Clear()
        {
            // The list is re-read on every pass because RemoveDice shrinks it. DiceChanged fires
            // once per removed die.
            while (_dice.Any())
            {
                RemoveDice(_dice[0]);
            }
        }

        public void RemoveDice(int faceValue)
        {
            try
            {
                // A face with no matching die throws inside the try, and the exception and face
                // are logged.
                var die = _dice.First(d => d.Face == faceValue);
                RemoveDice(die);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError(faceValue);
            }
        }

        public void RemoveDice(TableDie dice)
        {
            _dice.Remove(dice);
            _gameObjectFactory.DestroyInstance(dice.gameObject);

            if (DiceChanged != null) DiceChanged();
        }

        public void ProcessTouch(Vector2 touchPosition)
        {

            // Dice are checked with a 3D raycast first and take priority. The cup is checked only
            // when no die was hit or no TouchDice handler is attached.
            var hits = Physics.RaycastAll(_camera.ScreenPointToRay(touchPosition));
            var hit = hits.Select(c => c.transform.GetComponent<TableDie>()).FirstOrDefault(d => d != null);
            if (hit != null && TouchDice != null)
            {
                TouchDice(hit);
                return;
            }

            var colliders = Physics2D.OverlapPointAll(_camera.ScreenToWorldPoint(touchPosition));
            // The cup is found by a 2D overlap at the touch point and the "Cup" tag.
            if (TouchCup != null)
                if (colliders.Any(c => c.CompareTag("Cup"))) TouchCup();
        }

    }
}
