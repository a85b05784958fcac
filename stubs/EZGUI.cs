// Stand-in for EZ GUI (SpriteText, UIButton, UIBtnChangePanel, UIPanel, UIPanelManager, UIManager): text and panels as data, pressed by the host.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }
	public string text = "";
	public Color color = Color.white;
	public bool password;
	public float characterSize = 1f;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { color = value; } }
	public void SetAnchor(Anchor_Pos a) { anchor = a; }
	public void SetCharacterSize(float size) { characterSize = size; }
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public int state;
	public void SetState(int s) { state = s; }
	// What a press does: focus this control, then call the method named on the script.
	public virtual void Press()
	{
		UIManager.FocusTransform = transform;
		if (scriptWithMethodToInvoke != null && methodToInvoke != "") scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}
}

public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string changeTo = "";
	public override void Press()
	{
		base.Press();
		if (panelManager != null && changeTo != "") panelManager.BringIn(changeTo);
	}
}

public class UIPanel : MonoBehaviour
{
	public bool IsTransitioning { get { return false; } }
	public void BringIn() { gameObject.SetActiveRecursively(true); }
	public void Dismiss() { gameObject.SetActiveRecursively(false); }
}

// Shows one of its child panels at a time, by name.
public class UIPanelManager : MonoBehaviour
{
	public UIPanel CurrentPanel;
	public void BringIn(string panelName)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
		{
			if (p.name != panelName) continue;
			Dismiss();
			CurrentPanel = p;
			p.BringIn();
			return;
		}
		Dismiss();
	}
	public void Dismiss()
	{
		if (CurrentPanel != null) CurrentPanel.Dismiss();
		CurrentPanel = null;
	}
}

public class UIManager : MonoBehaviour
{
	public static UIManager instance;
	public static Transform FocusTransform;
	public Camera rayCamera;
	void Awake() { instance = this; }
}
