// Stand-in for the NGUI widget kit: the widgets, slider, scroll bar, button message and tweens the
// scripts use. Each visible change prints one trace line with the widget's hierarchy path.
using System.Globalization;
using UnityEngine;

public class UIRoot : MonoBehaviour {
}

public class UILabel : MonoBehaviour {
	string labelText = string.Empty;

	public string text {
		get { return labelText; }
		set {
			if (value == labelText) return;
			labelText = value;
			Engine.Trace("label " + gameObject.Path() + ": " + value);
		}
	}
}

public class UISprite : MonoBehaviour {
	string sprite = string.Empty;
	public Color color = Color.white;

	public string spriteName {
		get { return sprite; }
		set {
			if (value == sprite) return;
			sprite = value;
			Engine.Trace("sprite " + gameObject.Path() + ": " + value);
		}
	}

	public override bool enabled {
		get { return base.enabled; }
		set {
			if (value != base.enabled) Engine.Trace("sprite " + gameObject.Path() + ": " + (value ? "shown" : "hidden"));
			base.enabled = value;
		}
	}
}

public class UISlicedSprite : UISprite {
}

public class UISlider : MonoBehaviour {
	float value;

	public float sliderValue {
		get { return value; }
		set {
			if (value == this.value) return;
			this.value = value;
			Engine.Trace("slider " + gameObject.Path() + ": " + value.ToString(CultureInfo.InvariantCulture));
		}
	}
}

public class UIScrollBar : MonoBehaviour {
	public float scrollValue;
}

public class UIDraggablePanel : MonoBehaviour {
}

/// <summary>A press sends functionName to target, or to every script in the scene when target is unset.</summary>
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName = string.Empty;

	public void OnClick() {
		if (string.IsNullOrEmpty(functionName)) return;
		if (target != null) target.SendMessage(functionName);
		else Engine.SendToAll(functionName, null);
	}
}

public class UITweener : MonoBehaviour {
	public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Reverse;

	public void Play(bool forward) {
		direction = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		Engine.Trace("tween " + gameObject.Path() + ": " + direction);
	}
}

public class TweenPosition : UITweener {
}

public class TweenScale : UITweener {
}
