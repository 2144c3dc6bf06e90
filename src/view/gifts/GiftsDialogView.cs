/*
 * Gifts dialog with send and collect tabs, plus buttons whose clicks are raised as events. Only
 * one tab content is active at a time: switching deactivates the previous one, activates the new
 * one, passes it the stored user state and raises ChangeTab. SetState stores that state, chooses
 * which connect, invite or permissions button is visible and forwards it to the open tab.
 * GiftsCountUpdate drives the collect badge.
 */
using System;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts
{
	public class GiftsDialogView : AnimatedDialog, IWidget
	{
		public event Action FbConnect;
		public event Action Invite;
		public event Action AskPermissions;
		public event Action<GiftsTab> ChangeTab;

		[SerializeField] private Button _closeButton;
		[SerializeField] public Toggle ToggleSend;
		[SerializeField] public Toggle ToggleCollect;
		[SerializeField] private GiftsSendView _sendContent;
		[SerializeField] private GiftsCollectView _collectContent;
		[SerializeField] private GameObject _saContent;
		[SerializeField] private Button _fbConnectButton;
		[SerializeField] private Button _inviteFriendsButton;
		[SerializeField] private Button _permissionsButton;
        [SerializeField] private GameObject _collectCountObject;
        [SerializeField] private TextMeshProUGUI _collectCountText;

		private IGiftsState _currentState;
		private GiftUserState _giftUserState;

		protected override void Awake()
		{
			base.Awake();
			// Logs a screen view each time the dialog is created.
			GoogleAnalytics.Client.SendScreenHit("Window_Gifts");
			_closeButton.onClick.AddListener(Close);
			_fbConnectButton.onClick.AddListener(OnFbConnectClick);
			_inviteFriendsButton.onClick.AddListener(OnInviteClick);
			_permissionsButton.onClick.AddListener(OnPermissionsClick);
		}
		
		public void SetSendGifts()
		{
			// Reselecting the open tab skips Deactivate but still activates the tab and reapplies
			// the state.
			if(_currentState != null && _currentState != _sendContent)
			{
				_currentState.Deactivate();
			}

			_currentState = _sendContent;
			_currentState.Activate();
			// Uses the state from the last SetState call, or the enum's default value if SetState
			// has not been called.
			_currentState.SetState(_giftUserState);

			if(ChangeTab != null)
			{
				ChangeTab(GiftsTab.Send);
			}
		}

		public void SetCollectGifts()
		{
			if(_currentState != null && _currentState != _collectContent)
			{
				_currentState.Deactivate();
			}

			_currentState = _collectContent;
			_currentState.Activate();
			_currentState.SetState(_giftUserState);

			if(ChangeTab != null)
			{
				ChangeTab(GiftsTab.Collect);
			}
		}	

		public void SetState(GiftUserState state)
		{
			_giftUserState = state;

			// Each element matches exactly one state, so any other state value hides all three
			// buttons.
			_saContent.SetActive(state == GiftUserState.Sa);
			_fbConnectButton.gameObject.SetActive(state == GiftUserState.Sa);
			_inviteFriendsButton.gameObject.SetActive(state == GiftUserState.General);
			_permissionsButton.gameObject.SetActive(state == GiftUserState.NoPermissions);

			if(_currentState != null)
			{
				// Keeps the open tab consistent with the new state without requiring a tab switch.
				_currentState.SetState(state);
			}
		}

		public void SetLimits(long send, long collect)
		{
			
		}

		private void OnFbConnectClick()
		{
			if(FbConnect != null)
				FbConnect();
		}

		private void OnPermissionsClick()
		{
			if(AskPermissions != null)
				AskPermissions();
		}

		private void OnInviteClick()
		{
			if(Invite != null)
				Invite();
		}

	    public void GiftsCountUpdate(int count)
	    {
	        // The badge object is optional, and without it the count is ignored.
	        if (_collectCountObject == null)
            {
                return;
            }

            // Zero or negative counts hide the badge.
            if (count > 0)
            {
	            _collectCountObject.SetActive(true);
	            _collectCountText.text = count.ToString();
            }
            else
            {
                _collectCountObject.SetActive(false);
            }
        }

		public void Setup(object data)
		{
            
		}
	}
}
