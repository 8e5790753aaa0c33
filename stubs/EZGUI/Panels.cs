// Stand-in for the UI kit's (EZ GUI) panels, not rebuilt: UIPanelManager brings its child panels in
// by name and knows the current one (the initial panel from the start). Panels only move on and off
// the screen, so their objects stay as they are. Each change is printed.
using System.Linq;
using UnityEngine;

public class UIPanelBase : MonoBehaviour { }

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, Backwards }
	public static UIPanelManager instance;
	public UIPanelBase initialPanel;
	UIPanelBase current;

	public UIPanelBase CurrentPanel { get { return current; } }

	void Awake()
	{
		if (instance == null) instance = this;
		current = initialPanel;
	}

	public void BringIn(string panelName) { Change(panelName, "brought in"); }
	public void BringIn(string panelName, MENU_DIRECTION dir) { Change(panelName, "brought in"); }
	public void BringInImmediate(string panelName) { Change(panelName, "brought in at once"); }

	void Change(string panelName, string how)
	{
		UIPanelBase panel = GetComponentsInChildren<UIPanelBase>(true).FirstOrDefault(p => p.name == panelName);
		if (panel == null) { Debug.LogError("No panel named " + panelName); return; }
		current = panel;
		Engine.Print("Panel " + panelName + " " + how);
	}
}
