/*
 * Draws the statistics screen with Unity's immediate-mode GUI. It shows a "Single Fly" section of
 * personal bests and an "All Time" section of totals, both read from StatsController.Instance on
 * every OnGUI call. Each section is passed as a label-to-value dictionary, with its rect and
 * padding, to MenuScreen.DisplayListPair for layout. A Back button returns to the main menu
 * through the scene controller singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsMenuController : MonoBehaviour {
	
	public GUISkin menuSkin;
	public GUISkin inGameSkin;

	public Rect singleHeaderRect;
	public Rect singleTextRect;
	public Vector2 singleTextPadding;
	
	public Rect totalHeaderRect;
	public Rect totalTextRect;
	public Vector2 totalTextPadding;

	public Rect buttonBackRect;	
	
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI () {
		GUI.skin = menuSkin;
		
		// Centered cyan header style, rebuilt on every OnGUI call.
		GUIStyle gs = new GUIStyle() {
			font = menuSkin.font,
			alignment = TextAnchor.MiddleCenter,
			normal = {
				textColor = new Color(0,1,1)
			}
		};
			
		// Single ---------------------------------------------------------------------
		GUI.Label(Tools.ScaleRect(singleHeaderRect), "Single Fly",gs);
		
		// "{0:N0}" adds digit grouping by the current culture, e.g. 1234567 becomes "1,234,567" in
		// en-US. LongestFly gets an " m" suffix, and MaxBottles is shown under the label "Max
		// Gems:".
		MenuScreen.DisplayListPair(new Dictionary<string, string>() {{"Highest Score:", string.Format("{0:N0}",StatsController.Instance.HighestScore)}, {"Longest Fly:", string.Format("{0} m",StatsController.Instance.LongestFly)}, {"Max Gems:", string.Format("{0}",StatsController.Instance.MaxBottles)}}, menuSkin, inGameSkin.font, menuSkin.font, singleTextRect, singleTextPadding);
		
		// Total ---------------------------------------------------------------------
		GUI.Label(Tools.ScaleRect(totalHeaderRect), "All Time",gs);
		
		// TotalGames is shown unformatted, while distance and gems use digit grouping; the
		// distance has no unit here.
		MenuScreen.DisplayListPair(new Dictionary<string, string>() {{"Total Games:", string.Format("{0}",StatsController.Instance.TotalGames)}, {"Total Distance:", string.Format("{0:N0}",StatsController.Instance.TotalDistance)}, {"Total Gems:", string.Format("{0:N0}",StatsController.Instance.TotalBottles)}}, menuSkin, inGameSkin.font, menuSkin.font, totalTextRect, totalTextPadding);
		
		
		// Back only switches menus; this screen stores nothing.
		if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect),"Back")) {
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
		}	
	}
}
