using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// A user's avatar picture; the image it draws on is on the same object or below it.
    /// </summary>
    public class UserImage : MonoBehaviour {
        [SerializeField]
        private Image _image;

        public void SetSprite(Sprite sprite) {
            if (_image == null)
                _image = GetComponentInChildren<Image>();
            _image.sprite = sprite;
            _image.preserveAspect = true;
        }
    }
}
