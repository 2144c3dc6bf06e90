/*
 * Draws the selected dice as a triangular grid with one row per roll and six cells in the first
 * row, down to one cell in the last. Faces come from the model through SelectedDiceDeckMediator.
 * The current row is kept packed to the left, combinations are laid out with floating score hints,
 * and each row's score label is filled in. Hints are created and destroyed through an
 * IGameObjectFactory found on the same object. Dice sprites are kept per user, so the owner's
 * assets must be pooled before SetCurrentPlayerAssets asks for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.headtohead.components;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.view.gameplay.common;
using UnityEngine;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.model.user.api;
using TMPro;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.common.components.deck
{
    [RequireComponent(typeof(IGameObjectFactory))]
    public class SelectedDiceDeckView : View
    {
        public const int DiceCount = 6;

        [SerializeField]
        private GameObject _hintPrefab;

        [SerializeField]
        private SelectedDiceView[] _dice;

        [SerializeField]
        private TextMeshProUGUI[] _scoreLabels;

        private readonly IList<CombinationScoreHint> _hintInstances = new List<CombinationScoreHint>();

        public event Action<SelectedDiceView> DiceClick;
        public int CurrentRow { get; private set; }

        /// <summary>
        /// Row x has DiceCount - x cells, so _dice must hold 6+5+4+3+2+1 = 21 views in row order.
        /// </summary>
        private SelectedDiceView[][] _diceGrid;
        private IDictionary<IUserModel, GameplayDiceAsset> _diceAssets;

        private IGameObjectFactory _gameObjectFactory;

        protected override void Awake()
        {
            base.Awake();

            _gameObjectFactory = GetComponent<IGameObjectFactory>();

            _diceAssets = new Dictionary<IUserModel, GameplayDiceAsset>();

            _diceGrid = new SelectedDiceView[DiceCount][];
            var index = 0;
            // Fills rows in order: row 0 takes _dice[0..5], row 1 takes _dice[6..10], and so on
            // down to row 5, which takes _dice[20].
            for (var x = 0; x < DiceCount; ++x)
            {
                _diceGrid[x] = new SelectedDiceView[DiceCount - x];
                for (var y = 0; y < DiceCount - x; ++y)
                {
                    _diceGrid[x][y] = _dice[index];
                    ++index;
                }
            }
        }

        public void PoolDiceAssets(IUserModel owner, GameplayDiceAsset asset)
        {
            _diceAssets[owner] = asset;
        }

        public void SetCurrentPlayerAssets(IUserModel player)
        {
            // The dictionary lookup throws KeyNotFoundException if PoolDiceAssets was never called
            // for this user.
            SetDiceView(_diceAssets[player].SelectedDiceSprite);
        }

        public void SetDiceView(Sprite[] sprites)
        {
            for (var x = 0; x < DiceCount; ++x)
            {
                for (var y = 0; y < DiceCount - x; ++y)
                {
                    _diceGrid[x][y].SetSpites(sprites);
                }
            }
        }

        /// <summary>
        /// Each die's click is forwarded through DiceClick only while this view is enabled.
        /// </summary>
        public void OnEnable()
        {
            foreach (var die in _dice)
            {
                die.Click += OnDiceClick;
            }
        }

        public void OnDisable()
        {
            foreach (var die in _dice)
            {
                die.Click -= OnDiceClick;
            }
        }

        public void CreateDice(int row, int column, int face)
        {
            // Places the face at the given cell, makes it clickable and tinted, then packs the
            // current row. A die placed past a gap therefore slides left.
            var die = _diceGrid[row][column];
            die.SetFace(face);
            die.Interactable = true;
            die.Tint(true);
            ShiftUnscoredDice();
        }

        private void OnDiceClick(SelectedDiceView diceView)
        {
            if (DiceClick != null)
            {
                DiceClick(diceView);
            }
        }

        public void RemoveDie(int faceValue)
        {
            // Takes the first die in the current row with that face; First throws
            // InvalidOperationException when none matches.
            var die = _diceGrid[CurrentRow].First(d => d.Face == faceValue);
            RemoveDie(die);
        }
        public void RemoveDie(SelectedDiceView die)
        {
            die.ClearFace();
            ShiftUnscoredDice();
        }

        /// <summary>
        /// Packs non-empty cells of the current row to the left, treating face 0 as empty. Example:
        /// faces [3,0,5,0]. At i=1 the scan skips row[1] and finds 5 at j=2, which moves to row[1],
        /// giving [3,5,0,0]. At i=2 and i=3 nothing non-empty is left, so the loop ends.
        /// </summary>
        public void ShiftUnscoredDice()
        {
            var row = _diceGrid[CurrentRow];

            for (var i = 0; i < row.Length; i++)
            {
                var cell = row[i];
                if (cell.Face > 0)
                {
                    continue;
                }
                for (var j = i; j < row.Length; j++)
                {
                    var scoredDie = row[j];
                    var scoredDieFace = scoredDie.Face;
                    if (scoredDieFace == 0)
                    {
                        continue;
                    }
                    scoredDie.ClearFace();
                    cell.SetFace(scoredDieFace);
                    cell.Tint(true);
                    cell.Interactable = true;
                    break;
                }
            }
        }

        public void Clear()
        {
            foreach (var die in _dice)
            {
                die.ClearFace();
            }
            ClearHints();
            // Resets to the first row so the next roll fills from the top again.
            CurrentRow = 0;
            foreach (var scoreLabel in _scoreLabels)
            {
                scoreLabel.text = string.Empty;
            }
        }

        public void SetRollNumber(int rollNumber)
        {
            CurrentRow = rollNumber;
            for (var x = 0; x < DiceCount; ++x)
            {
                for (var y = 0; y < DiceCount - x; ++y)
                {
                    // Only the row for the current roll accepts clicks; rows from earlier rolls
                    // are locked.
                    _diceGrid[x][y].Interactable = x == rollNumber;
                }
            }
        }

        /// <summary>
        /// Rebuilds the current row from the model's combinations, and any leftover dice get a "?"
        /// hint with a zero score. Example: row faces [1,1,4] and one combination with dice [1,1]
        /// scoring 200. Cells 0 and 1 get face 1, untinted, with a hint at their midpoint. Cell 2
        /// gets 4 with a "?" hint, cells 3 to 5 are cleared, and the label reads 200.
        /// </summary>
        public void ShowScoringCombinations(IEnumerable<ICombinationMatch> combinationMatches)
        {
            ClearHints();
            // A snapshot of the row's faces before rewriting; combination faces are taken out of
            // it below, so what remains are the unscored dice.
            var facesRemains = _diceGrid[CurrentRow].Select(d => d.Face).Where(f => f > 0).ToList();
            var diceIndex = 0;
            var combinationsTotalScore = 0;
            foreach (var combinationMatch in combinationMatches)
            {
                var hintPosition = Vector3.zero;
                var faces = combinationMatch.Dice as int[] ?? combinationMatch.Dice.ToArray();
                foreach (var face in faces)
                {
                    var dice = _diceGrid[CurrentRow][diceIndex];
                    dice.SetFace(face);
                    dice.Interactable = true;
                    dice.Tint(false);
                    // List.Remove drops only the first matching face, so duplicates in the row are
                    // consumed one at a time.
                    facesRemains.Remove(dice.Face);
                    hintPosition += dice.transform.position;
                    ++diceIndex;
                }

                combinationsTotalScore += combinationMatch.Score;

                // Divides the summed positions by the die count, which puts the hint at the centre
                // of the combination's dice.
                hintPosition /= (float) faces.Length;
                var hint = CreateScoreHint(combinationMatch.Score, hintPosition);
                _hintInstances.Add(hint);
            }

            // diceIndex continues from the last cell a combination used, so only the cells after
            // the combinations are refilled or cleared here.
            for (; diceIndex < _diceGrid[CurrentRow].Length; ++diceIndex)
            {
                var dice = _diceGrid[CurrentRow][diceIndex];
                if (facesRemains.Count > 0)
                {
                    CreateDice(CurrentRow, diceIndex, facesRemains[0]);
                    var hint = CreateScoreHint(0, dice.transform.position);
                    _hintInstances.Add(hint);
                    facesRemains.RemoveAt(0);
                }
                else
                {
                    RemoveDie(dice);
                }
            }
            _scoreLabels[CurrentRow].text = combinationsTotalScore.ToString("N0");
        }

        public void SetSelectedDice(IEnumerable<IEnumerable<int>> dice)
        {
            // Each inner sequence is one row of faces, in roll order.
            var rows = dice.ToList();
            for (var x = 0; x < rows.Count; ++x)
            {
                // CurrentRow is advanced before clearing, because RemoveDie packs whichever row is
                // current.
                CurrentRow = x;
                var currentRow = rows[x].ToList();
                var y = 0;
                for (; y < currentRow.Count; ++y)
                {
                    _diceGrid[x][y].SetFace(currentRow[y]);
                }
                for (; y < DiceCount - x; ++y)
                {
                    RemoveDie(_diceGrid[x][y]);
                }
            }
            // Leaves the last restored row as the active one.
            CurrentRow = rows.Count - 1;   
        }

        public void ClearHints()
        {
            // Removes from the front until the list is empty, handing each hint back to the
            // factory with its prefab.
            while (_hintInstances.Count > 0)
            {
                var hint = _hintInstances[0];
                _hintInstances.Remove(hint);
                _gameObjectFactory.DestroyInstance(_hintPrefab, hint.gameObject);
            }
        }

        public void SetZeroPoints()
        {
            // Blanks the label rather than writing 0.
            _scoreLabels[CurrentRow].text = string.Empty;
        }

        private CombinationScoreHint CreateScoreHint(int score, Vector3 position)
        {
            // Parented under this view, so the hint's world position can be set directly
            // afterwards.
            var hintObject = _gameObjectFactory.Create(_hintPrefab, transform, true);
            var hint = hintObject.GetComponent<CombinationScoreHint>();
            hint.SetScore(score);
            hint.transform.position = position;
            return hint;
        }

    }
}
