// Stands in for the NGUI toolkit: controls (UIToggle, UISlider, UIScrollBar, UIInput, UIEventTrigger) that keep their values and call their delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	// Setting a new value calls onChange, with UIToggle.current set to this toggle during the calls.
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollBar : UISlider
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool isSelected;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	// A new value is shown on the label and then onChange is called.
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = mValue;
			EventDelegate.Execute(onChange);
		}
	}

	public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();

	// Touch messages (sent with SendMessage) run the lists.
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }

	void OnPress(bool pressed) { if (enabled && pressed) EventDelegate.Execute(onPress); }
}
