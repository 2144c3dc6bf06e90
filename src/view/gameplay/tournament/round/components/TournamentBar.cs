/*
 * Scrollable leaderboard strip that creates player rows from a prefab on demand and animates the
 * scroll so a chosen row sits centered in the viewport. ScrollToPlayer stores a normalized target
 * and starts a Scroll coroutine. While the user drags, only the target is updated, and releasing
 * restarts the animation after a delay. ScrollToPlayer relies on the viewport height measured in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.model.tournament.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class TournamentBar : View, IBeginDragHandler, IEndDragHandler
	{
		[SerializeField] private ScrollRect _scrollRect;
		[SerializeField] private RectTransform _playersLayoutContainer;
		[SerializeField] private GameObject _playerContainerPrefab;

		[SerializeField] private float _scrollTime = 1f;
		[SerializeField] private float _scrollDelay = 2f;
		[SerializeField] private AnimationCurve _animationCurve;

		private Coroutine _scrollRoutine;
		private float _viewportHeight;
		private float _scrollPosition;
		private bool _isDrag;

		private readonly IList<TournamentPlayerInfo> _playerContainers = new List<TournamentPlayerInfo>();

		public int ContainerCount { get { return _playerContainers.Count; } }

		protected override  void Start()
		{
			base.Start();

			var corners = new Vector3[4];
			_scrollRect.GetComponent<RectTransform>().GetWorldCorners(corners);
			// World corners run bottom-left, top-left, top-right, bottom-right, so corners 1 and 0
			// give the height.
			_viewportHeight = corners[1].y - corners[0].y;
		}

		public TournamentPlayerInfo GetPlayerContainer(int index)
		{
			// Grows the list until the index exists, so asking for row 5 when two rows exist
			// creates rows 2 through 5.
			while(index >= _playerContainers.Count)
			{
				CreatePlayerContainer();
			}

			return _playerContainers[index];
		}

		private void CreatePlayerContainer()
		{
			var pi = Instantiate(_playerContainerPrefab);
			pi.transform.SetParent(_playersLayoutContainer, false);
			var cont = pi.GetComponent<TournamentPlayerInfo>();
			_playerContainers.Add(cont);
		}

		public void ScrollToPlayer(int playerPosition)
		{
			var layoutCorners = new Vector3[4];
			_playersLayoutContainer.GetWorldCorners(layoutCorners);

			var PlayerContCorners = new Vector3[4];
			GetPlayerContainer(playerPosition).GetComponent<RectTransform>().GetWorldCorners(PlayerContCorners);

			var playersContainerHeight = layoutCorners[1].y - layoutCorners[0].y;

			// This is the distance from the content bottom to where the viewport bottom must sit
			// for the row to be centered. Example: content 0–1000, viewport 400 and row 500–600
			// give (1100−400)/2 − 0 = 350, and 350/(1000−400) ≈ 0.58 is the normalized target,
			// where 0 is the bottom.
			var shift = (PlayerContCorners[1].y + PlayerContCorners[0].y - _viewportHeight) / 2 - layoutCorners[0].y;
			_scrollPosition = Mathf.Clamp01(shift / (playersContainerHeight - _viewportHeight));

			// During a drag the target is kept but no animation starts, so the user's drag is not
			// overridden.
			if(_isDrag)
				return;

			if(_scrollRoutine != null)
				StopCoroutine(_scrollRoutine);

			_scrollRoutine = StartCoroutine(Scroll());
		}

		private IEnumerator Scroll(float delay = -1F)
		{
			if(delay > 0)
				yield return new WaitForSeconds(delay);

			var from = _scrollRect.verticalNormalizedPosition;
			var delta = _scrollPosition - from;

			var progress = 0F;
			// Progress advances by frame time over _scrollTime, with the curve shaping the motion.
			// The final assignment snaps to the exact target once progress passes 1.
			while(progress <= 1F)
			{
				progress += Time.deltaTime / _scrollTime;
				_scrollRect.verticalNormalizedPosition = from + _animationCurve.Evaluate(progress) * delta;
				yield return null;
			}

			_scrollRect.verticalNormalizedPosition =  _scrollPosition;
			_scrollRoutine = null;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			_isDrag=true;

			if(_scrollRoutine != null)
			{
				StopCoroutine(_scrollRoutine);
				_scrollRoutine = null;
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_isDrag=false;
			// Resumes toward the latest stored target after _scrollDelay seconds.
			_scrollRoutine = StartCoroutine(Scroll(_scrollDelay));
		}
	}
}
