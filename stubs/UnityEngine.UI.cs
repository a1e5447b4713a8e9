// Stand-in for Unity's UI components (namespace UnityEngine.UI): blank components holding the
// values the game's code sets and reads. Only the members the code calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle;
	}

	public class Button : Behaviour { }

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Dropdown : Behaviour
	{
		[System.Serializable]
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}

		public List<OptionData> options = new List<OptionData>();
		public int value;
		public void AddOptions(List<string> o) { options.AddRange(o.Select(x => new OptionData(x))); }
		public void ClearOptions() { options.Clear(); value = 0; }
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
