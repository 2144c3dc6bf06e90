// Stand-in for TextMesh Pro (TMPro): text components that hold the text, alpha and color set on them.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] private string _text = "";

		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? ""; }
		}

		public float alpha
		{
			get { return color.a; }
			set
			{
				var c = color;
				c.a = value;
				color = c;
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

}
