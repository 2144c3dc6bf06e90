/*
 * One leaderboard row. SetPlayer draws the score, one-based place, arrow and highlight for a
 * rating and moves its ScoreChanged and PlaceChanged subscriptions from the previous rating to the
 * new one. Later place events update only the number text, while arrows and highlight change only
 * through SetPlayer.
 */
using System;
using com.telrania.dice.legends.model.tournament.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using UnityEngine;
using TMPro;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class TournamentPlayerInfo : MonoBehaviour 
	{
		[SerializeField]
		private TextMeshProUGUI _position;
		[SerializeField]
		private TextMeshProUGUI _positionHighlighted;
		[SerializeField]
		private TextMeshProUGUI _score;
		[SerializeField]
		private UserImage _image;
		[SerializeField]
		private GameObject[] _graphicsRegular;
		[SerializeField]
		private GameObject[] _graphicsHighlighted;
		[SerializeField]
		private GameObject[] _arrowsRegular;
		[SerializeField]
		private GameObject[] _arrowsTop3;

		public IPlayerRating Player { get; private set;}

		public void SetPlayer(IPlayerRating player)
		{
			SetScore(player.Score);
			SetPlace(player.Place);
			SetArrow(player.User.IsItMe, player.Place);
			Highlight(player.User.IsItMe);

			// For the same rating the visuals are refreshed but the subscriptions stay, which
			// avoids adding handlers twice.
			if(Player == player)
				return;

			if(Player != null)
			{
				Player.ScoreChanged -= SetScore;
				Player.PlaceChanged -= SetPlace;
			}

			player.ScoreChanged += SetScore;
			player.PlaceChanged += SetPlace;
			Player = player;
		}

		public void SetImage(Texture2D texture)
		{
			_image.SetSprite(SpriteUtil.CreateSquareSprite(texture));
		}

		public void SetScore(int score)
		{
			_score.text = score.ToString("N0");
		}

		public void SetPlace(int place)
		{
			_position.text = (place + 1).ToString();
			_positionHighlighted.text = _position.text;
		}

		public void SetArrow(bool isItMe, int position)
		{
			foreach(var go in _arrowsRegular)
			{
				go.SetActive(false);
			}

			// Place 0 lights the first top arrow, place 1 the second, and so on, and all other top
			// arrows stay off.
			for(var i = 0; i < _arrowsTop3.Length; ++i)
			{
				_arrowsTop3[i].SetActive(i == position);
			}

			// Beyond the top arrows a regular arrow shows, index 1 for the local player and index
			// 0 otherwise. For example, place 5 for the local player lights _arrowsRegular[1].
			if (position >= _arrowsTop3.Length)
				_arrowsRegular[Convert.ToInt16(isItMe)].SetActive(true);
		}

		private void Highlight(bool value)
		{
			foreach (var go in _graphicsHighlighted)
			{
				go.SetActive(value);
			}

			foreach(var go in _graphicsRegular)
			{
				go.SetActive(!value);
			}
		}
	}
}
