// Stand-ins for the NGUI widgets the menus use: state holders. A slider tells its event receiver when
// its value changes, and a checkbox changes on a click, as NGUI's do.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public float fillAmount = 1;

	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIPanel : MonoBehaviour
{
	public void Refresh() { }
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	private float value = 1;

	/// <summary>A change is sent by name to the event receiver.</summary>
	public float sliderValue
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (this.value == v) return;
			this.value = v;
			if (eventReceiver != null) eventReceiver.SendMessage(functionName);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;

	private void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;

	public void ForceUpdate() { }
}

public class UIDraggablePanel : MonoBehaviour
{
	public void ResetPosition() { }
}
