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

		public float fontSize { get; set; } = 36f;
		public bool richText { get; set; } = true;
		public bool enableAutoSizing { get; set; }
		public bool enableWordWrapping { get; set; } = true;
		public Color faceColor { get; set; } = Color.white;

		public void SetText(string sourceText)
		{
			text = sourceText;
		}

		public void SetText(string sourceText, float arg0)
		{
			text = string.Format(sourceText.Replace("{0}", "{0:0.##}"), arg0);
		}

		public float preferredWidth
		{
			get { return _text.Length * fontSize * 0.5f; }
		}

		public float preferredHeight
		{
			get { return fontSize; }
		}

		public void ForceMeshUpdate()
		{
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

}
