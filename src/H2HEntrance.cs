/*
 * Shows the head-to-head intro card: the local user's name and picture, the goal score, and the
 * opponent once one is set. SetSelf and SetOpponent store the user model, subscribe to its
 * ImageChanged event, show the decoded name, and push the image at once if it is already loaded.
 * Images that arrive later come in through the event. OnDestroy removes both subscriptions, so the
 * models no longer call back into a destroyed card.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

public class H2HEntrance : View
{
    [SerializeField]
    private UserImage _selfImage;

    [SerializeField]
    private TextMeshProUGUI _selfName;

    [SerializeField]
    private UserImage _opponentImage;

    [SerializeField]
    private TextMeshProUGUI _opponentName;

    [SerializeField]
    private Animator _opponentAnimator;

    [SerializeField]
    private TextMeshProUGUI _pointsToWin;

    private IUserModel _selfUser;
    private IUserModel _opponentUser;

    public void SetSelf(IUserModel model)
    {
        _selfUser = model;
        // Subscribing before the null check lets a picture that loads later still reach the card.
        _selfUser.ImageChanged += SetImageSelf;

        _selfName.text = UnicodeName.DecodeName(model.Name);

        if (_selfUser.Image != null)
        {
            SetImageSelf(_selfUser.Image);
        }
    }

    public void SetImageSelf(Texture2D texture)
    {
        _selfImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
    }

    public void SetPointsToWin(int pointsToWin)
    {
        // N0 adds the current culture's group separators without decimals, so 10000 becomes
        // "10,000" under en-US.
        _pointsToWin.text = $"SCORE {pointsToWin:N0} POINTS TO WIN";
    }

    public void SetOpponent(IUserModel model)
    {
        _opponentUser = model;
        _opponentUser.ImageChanged += SetOpponentImage;

        _opponentName.text = UnicodeName.DecodeName(model.Name);

        if (_opponentUser.Image != null)
        {
            SetOpponentImage(_opponentUser.Image);
        }
    }

    private void SetOpponentImage(Texture2D texture)
    {
        if (_opponentAnimator != null)
        {
            _opponentAnimator.enabled = false;
        }

        if (_opponentImage != null)
        {
            _opponentImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Either model may still be null here, for example when no opponent ever connected before
        // the card was destroyed.
        if (_selfUser != null)
        {
            _selfUser.ImageChanged -= SetImageSelf;
        }

        if (_opponentUser != null)
        {
            _opponentUser.ImageChanged -= SetOpponentImage;
        }
    }
}
