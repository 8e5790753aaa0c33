// Stand-in for the UI kit's (EZ GUI) controls and input, not rebuilt: the example presses a control
// by name (Press), and the control runs its input delegates, its value-changed delegates, then
// methodToInvoke on scriptWithMethodToInvoke after delay, as the kit does on a tap.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public class UIButton : PackedSprite, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public float delay;
	public bool controlIsEnabled = true;
	public string text = "";
	EZInputDelegate inputDelegate;
	EZValueChangedDelegate changeDelegate;

	public string Text { get { return text; } set { text = value; } }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

	/// <summary>A tap on the control, as the kit's input sends it.</summary>
	public void Press()
	{
		if (!controlIsEnabled) return;
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		if (inputDelegate != null) inputDelegate(ref ptr);
		OnTap();
		if (changeDelegate != null) changeDelegate(this);
		if (scriptWithMethodToInvoke != null && methodToInvoke != "")
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
		AfterTap();
	}
	protected virtual void OnTap() { }
	protected virtual void AfterTap() { }
}

public class UIStateToggleBtn : UIButton
{
	/// <summary>The names of the button's states; a tap moves to the next one.</summary>
	public string[] states = new string[] { "On", "Off" };
	int stateNum;

	public int StateNum { get { return stateNum; } }
	public string StateName { get { return states[stateNum]; } }
	public void SetToggleState(int s) { stateNum = s % states.Length; PlayAnim(StateName); }
	protected override void OnTap() { SetToggleState(stateNum + 1); }
}

public class UIBtnChangePanel : UIButton
{
	public string panel = "";

	protected override void AfterTap()
	{
		if (UIPanelManager.instance != null) UIPanelManager.instance.BringIn(panel);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
	public string text = "";
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
	public string Text { get { return text; } set { text = value; } }
}

public class UIManager : MonoBehaviour
{
	static UIManager single;
	public bool blockInput;

	/// <summary>The scene's UI manager; one is made when the scene has none.</summary>
	public static UIManager instance
	{
		get
		{
			if (single == null) single = new GameObject("UIManager").AddComponent<UIManager>();
			return single;
		}
	}
	void Awake() { single = this; }
}
