/*
 * Displays one player in the game screen: a square-cropped avatar, a decoded name, an
 * animator-driven active state and a countdown bar. SetUser attaches the panel to a user model's
 * image and profile events and detaches them from any previous user. OnDestroy detaches them
 * again. StartTimer drains the progress bar from 1 to 0 over a duration given in milliseconds.
 * Awake must run before SetActive, because the animator is fetched there.
 */
using System;
using System.Collections;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.userpanel.components
{
    [RequireComponent(typeof(Animator))]
    public class IngamePlayerPanel : MonoBehaviour
    {
        #region Inspector

        [SerializeField]
        private UserImage _userImage;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private ProgressBar _progressBar;

        #endregion

        #region Variables

        private Coroutine _timerRoutine;
        private Animator _animator;

        private IUserModel _user;

        #endregion

        #region Unity methods

        public void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        #endregion

        #region Public methods

        public void SetUser(IUserModel user)
        {
            // Assigning the same user again returns early, so its handlers are not subscribed
            // twice.
            if (ReferenceEquals(_user,user))
            {
                return;
            }

            if (_user != null)
            {
                _user.ImageChanged -= SetImage;
                _user.ProfileChanged -= ProfileChanged;
            }

            _user = user;

            SetName(user.Name);

            user.ImageChanged += SetImage;
            _user.ProfileChanged += ProfileChanged;

            // If no image is loaded yet, the panel keeps its current sprite until ImageChanged
            // supplies one.
            if (user.Image != null)
            {
                SetImage(user.Image);
            }
        }

        public void SetImage(Texture2D texture)
        {
            // The sprite is cropped to a centred square. For a 200×100 texture, side is 100 and
            // the rect is x=50, y=0, 100×100.
            var side = Mathf.Min(texture.width, texture.height);
            var sprite = Sprite.Create(texture,
                new Rect((texture.width-side)/2f, (texture.height-side)/2f, side, side), Vector2.zero);
                
            _userImage.SetSprite(sprite);
        }

        public void ProfileChanged(IUserModel userModel)
        {
            SetName(userModel.Name);
        }

        public void SetName(string userName)
        {
            _name.text = UnicodeName.DecodeName(userName);
        }

        public void SetActive(bool value)
        {
            // This drives the animator's "Active" bool parameter.
            _animator.SetBool("Active", value);
        }

        /// <summary>
        /// The handlers are detached so the user model holds no references to a destroyed panel.
        /// </summary>
        public void OnDestroy()
        {
            if (_user == null)
            {
                return;
            }

            _user.ImageChanged -= SetImage;
            _user.ProfileChanged -= ProfileChanged;
        }

        public void StartTimer(double time)
        {
            // Any running countdown is stopped and the bar refilled before a new one starts.
            ResetTimer();
            _timerRoutine = StartCoroutine(HandleTimer(Convert.ToSingle(time)));
        }

        public void StopTimer()
        {
            if (_timerRoutine != null)
                StopCoroutine(_timerRoutine);
        }

        public void ResetTimer()
        {
            StopTimer();
            _progressBar.SetValue(1);
        }

        #endregion

        #region Routines

        /// <summary>
        /// The time unit is milliseconds, since deltaTime in seconds is scaled by 1000. For time =
        /// 5000 at 60 fps, about 16.7 is subtracted per frame, so the bar empties after roughly 300
        /// frames.
        /// </summary>
        private IEnumerator HandleTimer(float time)
        {
            var timeLeft = time;
            while (timeLeft >= 0)
            {
                timeLeft -= Time.deltaTime*1000f;
                _progressBar.SetValue(timeLeft/time);
                yield return null;
            }
            // The last loop pass can leave timeLeft slightly negative, so the bar is pinned at
            // exactly 0.
            _progressBar.SetValue(0);
        }

        #endregion
    }
}
