using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.common.components.deck
{
    /// <summary>
    /// One cell of the kept-dice deck. Face 0 means the cell is empty; a click on a filled cell is
    /// reported through Click.
    /// </summary>
    public class SelectedDiceView : MonoBehaviour
    {
        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private Color _tintColor = new Color(0.6f, 0.6f, 0.6f, 1f);

        /// <summary>
        /// One sprite per face, the sprite of face 1 first.
        /// </summary>
        private Sprite[] _sprites;

        public event Action<SelectedDiceView> Click;

        public int Face { get; private set; }

        public bool Interactable
        {
            get { return _button.interactable; }
            set { _button.interactable = value; }
        }

        public void Awake()
        {
            _button.onClick.AddListener(OnClick);
            ClearFace();
        }

        public void SetSpites(Sprite[] sprites)
        {
            _sprites = sprites;
            if (Face > 0)
                SetFace(Face);
        }

        public void SetFace(int face)
        {
            Face = face;
            _image.sprite = _sprites != null && face > 0 && face <= _sprites.Length ? _sprites[face - 1] : null;
            _image.enabled = face > 0;
        }

        public void ClearFace()
        {
            Face = 0;
            _image.sprite = null;
            _image.enabled = false;
            Tint(false);
        }

        /// <summary>
        /// A tinted die is kept but not part of a scoring combination.
        /// </summary>
        public void Tint(bool tint)
        {
            _image.color = tint ? _tintColor : Color.white;
        }

        private void OnClick()
        {
            if (Face > 0 && Click != null)
                Click(this);
        }
    }
}
