/*
 * Fills a result panel for one player. SetUser shows the level, the decoded name and the avatar,
 * SetScore reveals the score panel, and SetLevelProgress sets up two tweens on the level bar. When
 * the user model has no image yet, the view listens for ImageChanged once and draws the avatar
 * when it arrives.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.util;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
	public class ResultPlayerInfo : View
	{
		[SerializeField]
		private UserImage _userImage;      
		[SerializeField]
		private TextMeshProUGUI _name;
		[SerializeField]
		private TextMeshProUGUI _level;
		[SerializeField]
		private TextMeshProUGUI _score;
		[SerializeField]
		private LevelProgressBar _levelProgress;
		[SerializeField]
		private GameObject _scorePanel;

		private IUserModel _user;

		public LevelProgressBar LevelProgressBar
		{
			get {
				return _levelProgress;
			}
		}

		public void SetUser(IUserModel userModel)
		{
			if(userModel.Image != null)
			{
				_userImage.SetSprite(SpriteUtil.CreateSquareSprite(userModel.Image));
			}
			else
			{
				// The handler removes itself on its first call, and OnDestroy also removes it in
				// case the image never arrives.
				userModel.ImageChanged += OnImageChanged;
			}

			_user = userModel;
			_level.text = userModel.Level.ToString();
			// The name label is optional, so a prefab without one still shows the level and
			// avatar.
			if (_name != null)
			{
				_name.text = UnicodeName.DecodeName(userModel.Name);
			}
		}

		public void SetScore(int score)
		{
			_score.text = score.ToString("N0");
			_scorePanel.gameObject.SetActive(true);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_user.ImageChanged -= OnImageChanged;
		}

		private void OnImageChanged(Texture2D texture)
		{
			_user.ImageChanged -= OnImageChanged;
			_userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
		}

		public void SetLevelProgress(int level, float progress, float progressDelta)
		{
			// Example: progress 0.7 and delta 0.2 tween the bar from 0.5 to 0.7. The end value is
			// clamped into 0.01–0.99, so a full 1.0 stops at 0.99.
			_levelProgress.LevelProgressTween.Setup(progress - progressDelta, Mathf.Clamp(progress, 0.01f, 0.99f));
			// The level tween runs over level plus fraction, so level 4 with the same numbers goes
			// from 4.5 to 4.7.
			_levelProgress.LevelTween.Setup(level + progress - progressDelta, level + progress);
		}

	}
}
