/*
 * Runs a menu screen. Start builds a header text, a background and drifting clouds as GUIText and
 * GUITexture objects, and Update moves the clouds. Each OnGUI pass raises two events so other
 * components draw their controls, one set inside a touch-scrolled view whose speed is the average
 * of the last scrollSmoothness touch deltas. Handlers receive a tap flag that is false while a
 * dialog is open or when a touch ends far from where it began. ShowDialog with arguments opens a
 * modal Yes/No or OK dialog whose button events clear the shown flag, and the parameterless
 * ShowDialog draws it. On the store menu a bouncing arrow is also drawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;

public class MenuScreen : MonoBehaviour
{
	/// <summary>
	/// Used both as the scaled drag distance beyond which a released touch no longer counts as a
	/// tap and as the arrow's bounce range and drawn size.
	/// </summary>
	private const float MoveDelta = 100;

	[Serializable]
	public class MenuCloud
	{
		public Texture2D image;
		/// <summary>
		/// In viewport widths per second, since DrawClouds multiplies it by elapsed seconds.
		/// </summary>
		public float speed;
		/// <summary>
		/// In GUITexture viewport units, where 0 to 1 spans the screen; DrawClouds wraps clouds
		/// between -0.2 and 1.2.
		/// </summary>
		public Vector2 startingPos;
		[HideInInspector]
		public GUITexture guiTexture;
		[HideInInspector]
		public Vector2 pos;
	}

	[Serializable]
	public class MenuText
	{
		public Font font;
		public Vector2 position;
		public string text;
	}

	public GUISkin menuSkin;
	public Texture2D background;
	public List<MenuCloud> clouds;
	public float cloudsSize;
	public MenuText header;
	public Rect scrollViewRect;
	public float scrollHeight;
    public Texture storeArrow;

	/// <summary>
	/// Wall-clock time of the last cloud step, from which DrawClouds measures elapsed time.
	/// </summary>
	private DateTime lastCloudsDrawn;

	private Vector2 scrollPosition;
	/// <summary>
	/// Fixed-length window of recent touch deltas; its mean drives scrolling.
	/// </summary>
	private List<Vector2> deltas;

	public int scrollSmoothness;
	private int scrollTouchId;
	/// <summary>
	/// Where the current touch began, compared with its end position to tell a drag from a tap.
	/// </summary>
	private Vector2 scrollTouchStartPos;

    private float arrowX;
    private float arrowY = 65;
    /// <summary>
    /// arrowDelta runs back and forth over roughly 0 to MoveDelta, and arrowUpDown is its step of
    /// +1 or -1.
    /// </summary>
    private float arrowDelta = 1;
    private float arrowUpDown = 1;

    public event MenuScreenEventHandler OnScrollViewGUI;
    public event MenuScreenEventHandler OnNonScrollViewGUI;

	[HideInInspector]
	public DialogParams dialogParams;
	private DialogInfo dialogInfo;

	public static GUITexture CreateGuiTexture(string name, Transform guiParent, Vector3 pos, Texture2D texture, Rect? pixelInset = null)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = guiParent;
		gameObject.transform.localPosition = pos;

		var guiTextureComponent = gameObject.AddComponent<GUITexture>();
		guiTextureComponent.texture = texture;
		guiTextureComponent.pixelInset = pixelInset != null ? pixelInset.Value : new Rect(0, 0, 0, 0);

		return guiTextureComponent;
	}

	private static GUIText CreateGuiText(string name, Transform guiParent, Vector3 pos, Font font, string content)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = guiParent;
		gameObject.transform.localPosition = pos;

		var guiTextComponent = gameObject.AddComponent<GUIText>();
		guiTextComponent.font = font;
		guiTextComponent.fontSize = 35;
		guiTextComponent.material.color = new Color(0, 0, 0);
		guiTextComponent.text = content;
		guiTextComponent.anchor = TextAnchor.MiddleCenter;

		return guiTextComponent;
	}

	public void ResetCloudsDeltaTime()
	{
		lastCloudsDrawn = DateTime.Now;
	}

	private void Start()
	{
        dialogParams = new DialogParams
        {
            MenuSkin = Resources.Load("DM_GUI_Menu_Skin") as GUISkin,
            InGameMenu = Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin,
            LabelRect = new Rect(0, 150, 300, 50),
            MessageRect = new Rect(0, 165, 180, 100),
            ButtonsRect = new Rect(45, 250, 85, 20),
            FrameRect = new Rect(0, 70, 240, 300),
            Background = Resources.Load("dialog-background") as Texture2D,
            Frame = Resources.Load("dialog-frame") as Texture2D
        };

		CreateGuiText("Header", transform, header.position, header.font, header.text);
		CreateGuiTexture("Background", transform, new Vector3(0.5f, 0.5f, 0), background);

		foreach (var cloud in clouds)
		{
			cloud.pos = cloud.startingPos;
			cloud.guiTexture = CreateGuiTexture("Cloud", transform, Vector3.zero, cloud.image);
			// Width is scaled by cloudsSize and height also by width/height of the screen, so both
			// pixel sizes scale with screen width and keep the texture's shape; on 1920x1080 a
			// 200x100 texture with cloudsSize 0.001 gets scale 0.2 by 0.178, that is 384x192
			// pixels.
			cloud.guiTexture.transform.localScale = new Vector3(cloud.image.width * cloudsSize, cloud.image.height * cloudsSize / ((float)Screen.height / Screen.width), 1);
		}

		// Start runs before the first Update, so the first cloud step measures a short interval
		// instead of time since the default DateTime.
		ResetCloudsDeltaTime();

		scrollPosition = Vector2.zero;

		ResetDeltas();
	}

	private void Update()
	{
		DrawClouds();
	}

	private void DrawClouds()
	{
		// Elapsed seconds since the previous step keep movement independent of frame rate; speed
		// 0.05 over 20 ms moves a cloud 0.001.
		float delta = (float)(DateTime.Now - lastCloudsDrawn).TotalMilliseconds / 1000;

		foreach (var cloud in clouds)
		{
			cloud.pos += new Vector2(cloud.speed * delta, 0);

			// A cloud leaving past 1.2 re-enters at -0.2 on its starting row.
			if (cloud.pos.x >= 1.2f)
				cloud.pos = new Vector2(-0.2f, cloud.startingPos.y);

			cloud.guiTexture.transform.localPosition = new Vector3(cloud.pos.x, cloud.pos.y, 1);
		}

		lastCloudsDrawn = DateTime.Now;
	}

	public static void DisplayListPair(Dictionary<string, string> lists, GUISkin skin, Font fontRight, Font fontLeft, Rect rect, Vector2 padding)
	{
		GUI.skin = skin;

		// Keys are right-aligned in the left half and values left-aligned in the right half, with
		// padding.x between them; with rect.x 0, width 200 and padding.x 20, keys start at -10 and
		// values at 10, each 100 wide, and each pair steps padding.y down.
		var stylePairLeft = new GUIStyle() { font = fontLeft, alignment = TextAnchor.MiddleRight, normal = { textColor = new Color(1, 1, 1) } };
		var stylePairRight = new GUIStyle() { font = fontRight, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0, 1, 1) } };

		float y = 0;
		foreach (var list in lists)
		{
			GUI.Label(Tools.ScaledRect(rect.x - padding.x / 2, rect.y + y, rect.width / 2, rect.height), list.Key, stylePairLeft);
			GUI.Label(Tools.ScaledRect(rect.x + padding.x / 2, rect.y + y, rect.width / 2, rect.height), list.Value, stylePairRight);
			y += padding.y;
		}
	}

	private void ResetDeltas()
	{
		deltas = new List<Vector2>();

		// scrollSmoothness must be positive; at 0 the list stays empty and SmoothDelta divides by
		// a zero count.
		for (int i = 0; i != scrollSmoothness; ++i)
			deltas.Add(Vector2.zero);
	}

	private void UpdateDelta(Vector2 delta)
	{
		// Appending the newest delta and dropping the oldest keeps the window length constant.
		deltas.Add(delta);
		deltas.RemoveAt(0);
	}

	private Vector2 SmoothDelta
	{
		get
		{
			// Mean of the window: with 4 slots holding y values 8, 0, 0, 4 it yields 3, so a flick
			// keeps scrolling and fades out as zeros are pushed in.
			return deltas.Aggregate(Vector2.zero, (current, delta) => current + delta) / deltas.Count;
		}
	}

	private bool IsDialogShown { get; set; }

	private void OnGUI()
	{
		if (IsDialogShown)
			ShowDialog();

		// Handlers get false while a dialog is open, so they ignore input beneath it.
		if (OnNonScrollViewGUI != null)
			OnNonScrollViewGUI(!IsDialogShown);

		if (OnScrollViewGUI != null)
		{
			GUI.skin = menuSkin;

			var scaledTouchRect = Tools.ScaledRect(scrollViewRect.x, scrollViewRect.y, scrollViewRect.width, scrollViewRect.height);
			// Widened by the scrollbar width plus one and shifted left by half of it, so the
			// always-visible vertical scrollbar fits beside the scaled content width.
			scaledTouchRect.width += GUI.skin.verticalScrollbar.fixedWidth + 1;
			scaledTouchRect.x -= GUI.skin.verticalScrollbar.fixedWidth / 2;
            
            if (!IsDialogShown)
			{
				if ((Input.touchCount > 0) && (Input.touches[0].phase == TouchPhase.Began) )
					scrollTouchStartPos = Input.touches[0].position;

				// Only moves that start inside the view feed the window; every other pass pushes
				// zero, so scrolling eases out.
				if ((Input.touchCount > 0) && (Input.touches[0].phase == TouchPhase.Moved) && Tools.IsInsideRect(Input.touches[0].position, scaledTouchRect))
					UpdateDelta(Input.touches[0].deltaPosition);
				else
					UpdateDelta(Vector2.zero);

				// Dragging upward gives a positive touch y, which raises scrollPosition.y and
				// moves the content with the finger.
				scrollPosition += SmoothDelta / Tools.ScreenHeightCoefficient;
            }

			// BeginScrollView returns the position clamped to the content, and assigning it back
			// keeps later touch additions in range.
			scrollPosition = GUI.BeginScrollView( scaledTouchRect, scrollPosition, Tools.ScaledRect(0, 0, scrollViewRect.width, scrollHeight), false, true);
			// A touch that ends or is cancelled more than MoveDelta scaled units from its start
			// counts as a drag, so taps are withheld for that pass; they are also withheld while a
			// dialog is shown.
			bool handleTap = !((Input.touchCount > 0) && ((Input.touches[0].phase == TouchPhase.Ended) || (Input.touches[0].phase == TouchPhase.Canceled)) && (Tools.ScaleScalar((Input.touches[0].position - scrollTouchStartPos).magnitude) > MoveDelta)) && (!IsDialogShown);

			OnScrollViewGUI(handleTap);

			GUI.EndScrollView();
		}

        if (IsDialogShown)
            ShowDialog();
        // H sets and S clears the StoreArrow preference.
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("StoreArrow", 1);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            PlayerPrefs.SetInt("StoreArrow", 0);
        }
        if ((SelectModeSceneController.Instance != null) && (SelectModeSceneController.Instance.CurrentType == SelectModeSceneController.UIType.StoreMenu))
        {
            // Any noticeable scroll movement on the store menu records StoreArrow as 1.
            if(Mathf.Abs(SmoothDelta.y) > 0.01f)
            {
                PlayerPrefs.SetInt("StoreArrow", 1);
            }
            int oldDepth = GUI.depth;
            GUI.depth = 1;
            // The step reverses at either end, and arrowDelta/8 moves the arrow up to 12.5 units
            // below arrowY; the count advances once per OnGUI call, and Unity can make several
            // such calls per frame.
            if ((arrowDelta >= MoveDelta) || (arrowDelta < 0))
            {
                arrowUpDown *= -1;
            }
            arrowDelta +=  arrowUpDown;
            GUI.DrawTexture(Tools.ScaleRect(new Rect(arrowX, arrowY + arrowDelta / 8, MoveDelta, MoveDelta), true, true), Resources.Load("menuStoreArrow") as Texture);

            GUI.depth = oldDepth;
        }
	}
	
	public void ShowDialog(string label, string message, DialogInfo.DialogButtonsType buttonsType, DialogInfo.DialogEventHandler onYes = null, DialogInfo.DialogEventHandler onNo = null, DialogInfo.DialogEventHandler onOk = null)
	{
		// Only one dialog at a time: a call made while one is shown returns at once, and its
		// handlers are never attached.
		if (IsDialogShown)
			return;

		IsDialogShown = true;

		dialogInfo = new DialogInfo
		{
			Label = label,
			Message = message,
			Params = dialogParams,
			ButtonsType = buttonsType
		};

		// Caller handlers are added before the flag-clearing ones, and multicast delegates run in
		// that order, so a caller handler still sees the dialog as shown; adding a null handler
		// leaves the event unchanged.
		dialogInfo.OnNo += onNo;
		dialogInfo.OnNo += delegate { IsDialogShown = false; };

		dialogInfo.OnYes += onYes;
		dialogInfo.OnYes += delegate { IsDialogShown = false; };

		dialogInfo.OnOk += onOk;
		dialogInfo.OnOk += delegate { IsDialogShown = false; };
	}

    private void ShowDialog()
	{


		GUI.skin = dialogInfo.Params.MenuSkin;
		// A 60% alpha backdrop twice the screen size, starting half a screen up and left, covers
		// the whole screen behind the frame.
		GUI.color = new Color(1, 1, 1, 0.6f);

        GUI.Label(new Rect(-0.5f * Screen.width, -0.5f * Screen.height, 2 * Screen.width, 2 * Screen.height), dialogInfo.Params.Background, dialogInfo.Params.InGameMenu.button);
		GUI.color = new Color(1, 1, 1, 1f);

        GUI.Label(Tools.ScaleRect(dialogInfo.Params.FrameRect), dialogInfo.Params.Frame, dialogInfo.Params.InGameMenu.button);
		GUI.Label(Tools.ScaleRect(dialogInfo.Params.LabelRect), dialogInfo.Label, new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleCenter, normal = { textColor = Color.black } });
		GUI.Label(Tools.ScaleRect(dialogInfo.Params.MessageRect), dialogInfo.Message, new GUIStyle() { font = dialogInfo.Params.MessageFont, alignment = TextAnchor.MiddleLeft, normal = { textColor = new Color(0, 0, 0) }, wordWrap = true });

		if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.YesNo)
		{
			// Yes uses the negated ButtonsRect.x and No the positive value, so with the default 45
			// they sit at -45 and 45 before scaling.
			if (AudioController.ButtonSound(Tools.ScaledRect(-dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "Yes"))
				dialogInfo.YesClicked();

			if (AudioController.ButtonSound(Tools.ScaledRect(dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "No"))
                dialogInfo.NoClicked();
		}
		else if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.Ok && AudioController.ButtonSound(Tools.ScaledRect(0, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "OK"))
			dialogInfo.OkClicked();
	}

	/// <summary>
	/// Returns the height the series used. With labelBottomPadding 40, button spacing 50,
	/// labelTopPadding 10 and three buttons, where the second is checked and 40 taller, the buttons
	/// are placed at 40, 90 and 180. y ends at 230, and the method returns 230 - 50 + 10 = 190.
	/// </summary>
	public float DisplayButtonsSeries(string label, List<MenuListButton> buttons, ButtonsSeriesInfo info, bool handleTap)
	{
		var labelStyle = new GUIStyle() { font = header.font, alignment = TextAnchor.MiddleCenter, normal = { textColor = new Color(1, 0.85f, 0) } };
		GUI.Label(Tools.ScaleRect(info.labelRect), label, labelStyle);
        
        float y = info.labelBottomPadding;
		foreach (MenuListButton button in buttons)
		{
			button.DisplayButton(y, handleTap);
			y += info.buttonsPadding.height;
			// A checked button is taller by the gap between its CheckedInfo and Info background
			// heights, which pushes the following buttons down.
			if (button.IsChecked)
				y += (button.CheckedInfo.backgroundRect.height - button.Info.backgroundRect.height);
		}

		return y - info.buttonsPadding.height + info.labelTopPadding;
	}

	[Serializable]
	public class ButtonsSeriesInfo
	{
		public Rect labelRect;
		public float labelBottomPadding;
		public float labelTopPadding;
		public Rect buttonsPadding;
	}

	[Serializable]
	public class DialogParams
	{
		public GUISkin MenuSkin;
        public GUISkin InGameMenu;
        public Font MessageFont;
		public Rect LabelRect;
		public Rect MessageRect;
		public Rect ButtonsRect;
		public Rect FrameRect;
        public Texture2D Background;
        public Texture2D Frame;
	}

	/// <summary>
	/// Holds one dialog's text and layout and forwards button clicks to its events; ShowDialog
	/// attaches the handlers that clear the shown flag.
	/// </summary>
	[Serializable]
	public class DialogInfo
	{
		public enum DialogButtonsType
		{
			YesNo,
			Ok
		}

		public delegate void DialogEventHandler();

		public string Label;
		public string Message;
		public DialogButtonsType ButtonsType;
		public DialogParams Params;

		public event DialogEventHandler OnYes;

		public void YesClicked()
		{
            if (OnYes != null)
                OnYes();
		}
		public event DialogEventHandler OnNo;

		public void NoClicked()
		{
			if (OnNo != null)
				OnNo();
		}

		public event DialogEventHandler OnOk;

		public void OkClicked()
		{
			if (OnOk != null)
				OnOk();
		}
	}

	/// <summary>
	/// handleTap tells a handler whether it may act on taps during this GUI pass.
	/// </summary>
	public delegate void MenuScreenEventHandler(bool handleTap);
}
