// Stand-in for TextMesh Pro's UI text (namespace TMPro): a blank text component.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshProUGUI : Graphic
	{
		public string text = "";
	}
}
