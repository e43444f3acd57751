/*
 * Draws an options screen with Unity's immediate-mode GUI: music and sound volume sliders, plus
 * toggle buttons for the tutorial and the default camera. Start copies the stored settings from
 * PlayerPrefs and AudioController into private fields. Each OnGUI pass edits only those fields.
 * Pressing Back writes all four values back, saves the volumes and asks the scene controller
 * singleton to show the main menu. DisplayContent lays out the rows top to bottom from optionsPos,
 * each row lower by optionsPadding.y.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour {
	
	public GUISkin menuSkin;
	public GUISkin optionsMenuSkin;
	
	public Vector2 optionsPos;
	public Vector2 optionsPadding;
	public float sliderThumbSize;
	
	public Rect backButtonRect;
	
	/// <summary>
	/// Working copies of the settings; edits stay here until Back is pressed.
	/// </summary>
	float audioVolume;
	float musicVolume;
	bool tutorial;
	bool firstPersonCamera;
	
	
	void Start () {
		// With no stored key, the tutorial defaults to on (1) and the camera to 0, shown as "3"
		// rather than first person.
		tutorial = (PlayerPrefs.GetInt("Tutorial",1) == 1);
		firstPersonCamera = (PlayerPrefs.GetInt("Camera",0) == 1);
		
		// Volumes are loaded before they are read, so the sliders start at the loaded values.
		AudioController.LoadVolumes();
		audioVolume = AudioController.SoundVolume;
		musicVolume = AudioController.MusicVolume;
	}
	
	// Update is called once per frame
	void Update () {
				
	}
	
	void OnGUI () {
		GUI.skin = menuSkin;
				
		// Back commits everything at once: the bools are stored as 1/0, the volumes are assigned
		// and then saved, and only then does the menu switch.
		if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect),"Back")) {
			PlayerPrefs.SetInt("Tutorial",tutorial?1:0);
			PlayerPrefs.SetInt("Camera",firstPersonCamera?1:0);
			AudioController.SoundVolume = audioVolume;
			AudioController.MusicVolume = musicVolume;
			AudioController.SaveVolumes();
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
		}
		
		DisplayContent();
	}
	
	void DisplayContent () {
		GUI.skin = menuSkin;		
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.font = menuSkin.font;
		labelStyle.alignment = TextAnchor.UpperRight;
		labelStyle.normal.textColor = Color.white;
		
		GUIStyle valueStyle = new GUIStyle();
		valueStyle.font = menuSkin.font;
		valueStyle.alignment = TextAnchor.UpperLeft;
		valueStyle.normal.textColor = new Color(1,1,1);
		
		// These writes change menuSkin's own styles, so other GUI code using menuSkin gets the
		// same thumb. For sliderThumbSize 20, the thumb is ScaleScalar(22) wide and
		// ScaleScalar(20) high, and the slider's top padding is -ceil(ScaleScalar(4)).
		GUI.skin.horizontalSliderThumb.fixedWidth = Tools.ScaleScalar(sliderThumbSize + 2);
		GUI.skin.horizontalSliderThumb.fixedHeight = Tools.ScaleScalar(sliderThumbSize);
		GUI.skin.horizontalSlider.padding = new RectOffset(0, 0, -Mathf.CeilToInt(Tools.ScaleScalar(sliderThumbSize / 5)), 0);
		
		// o is the current row's vertical offset. Labels end padding.x left of optionsPos.x
		// (right-aligned) and controls start right of it. For optionsPos.y 100 and padding.y 60,
		// the rows sit at 100, 160, 220 and 280.
		float o = 0;
		
		// Music ------------------------------------------------------------------------------------------------------------------------------
		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + o, 200, 50), "Music", labelStyle);
		
		// The slider returns the possibly changed value every frame, kept within 0..1.
		musicVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + o + 2,135,12), musicVolume, 0, 1);
		
		o += optionsPadding.y;
		// Audio ------------------------------------------------------------------------------------------------------------------------------				
		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + o, 200, 50), "Sound", labelStyle);
		
		audioVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + o + 2,135,12), audioVolume, 0, 1);

		o += optionsPadding.y;
		// Tutorial ---------------------------------------------------------------------------------------------------------------------------
		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + o, 200, 50), "Tutorial", labelStyle);

		// The toggle buttons use optionsMenuSkin, and menuSkin is restored before the next label.
		GUI.skin = optionsMenuSkin;
		if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35, optionsPos.y + o - 10, 60, 35),(tutorial)?"On":"Off")) {
			tutorial = !tutorial;
		}
		GUI.skin = menuSkin;
		o += optionsPadding.y;
		// Camera -----------------------------------------------------------------------------------------------------------------------------
		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + o, 200, 50), "Default\nCamera", labelStyle);

		// The skin is left on optionsMenuSkin after this row; the next OnGUI call resets it at its
		// start.
		GUI.skin = optionsMenuSkin;
		// "1" means first-person and "3" the other camera; each click flips the flag.
		if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35, optionsPos.y + o - 0, 60, 35),(firstPersonCamera)?"1":"3")) {
			firstPersonCamera = !firstPersonCamera;
		}

	}
}
