/*
 * Switches among six menu screens by keeping one MenuScreen's GameObject active at a time, tracked
 * in CurrentType. Awake publishes the static Instance and deactivates every menu, and Start shows
 * the main menu. Other screens then call SetUiType through Instance. When switching, the incoming
 * menu's clouds first take the outgoing menu's cloud positions, so they continue from where they
 * were.
 */
using UnityEngine;

public class SelectModeSceneController : MonoBehaviour
{

	public MenuScreen mainMenu;
	public MenuScreen optionsMenu;
	public MenuScreen statsMenu;
	public MenuScreen storeMenu;
	public MenuScreen bottlesMenu;
	public MenuScreen locationMenu;
	
	public enum UIType
	{
		MainMenu,
		OptionsMenu,
		StatsMenu,
		StoreMenu,
		BottlesMenu,
		LocationMenu,
		/// <summary>
		/// None has no case in GetMenu, so it maps to null.
		/// </summary>
		None=10
	}
	
	/// <summary>
	/// Never set before the first SetUiType, so it starts at the enum default, MainMenu, matching
	/// what Start shows.
	/// </summary>
	public UIType CurrentType 
	{
		get;
		private set;
	}
	

	private MenuScreen GetMenu(UIType type)
	{
		switch (type)
		{
			case UIType.MainMenu:
				return mainMenu;
			case UIType.OptionsMenu:
				return optionsMenu;
			case UIType.StatsMenu:
				return statsMenu;
			case UIType.StoreMenu:
				return storeMenu;
			case UIType.BottlesMenu:
				return bottlesMenu;
			case UIType.LocationMenu:
				return locationMenu;
			default:
				return null;
		}
	}
	
	private void SetMenuVisibility(UIType type,bool v)
	{
		GameObject go = GetMenu(type).gameObject;

		if(go != null)
		{
			go.SetActiveRecursively(v);
		}
		
	}
	
	private void HideMenu(UIType type)
	{
		SetMenuVisibility(type,false);
	}
	
	private void ShowMenu(UIType type)
	{
		SetMenuVisibility(type,true);
		// The cloud timing is reset after activation, each time a menu is shown.
		GetMenu(type).ResetCloudsDeltaTime();
	}
	
	public void SetUiType(UIType type)
	{
		//get previous menu and next menu
		//set cloud starting point to previous menu clouds point
		MenuScreen oldMenu = GetMenu(CurrentType);
		MenuScreen newMenu = GetMenu(type);
				
		if(oldMenu != null && newMenu != null)
		{
			// Clouds are matched by index, so the old menu needs at least as many clouds as the
			// new one.
			for(int i=0;i!=newMenu.clouds.Count;i++)
			{
				newMenu.clouds[i].startingPos = oldMenu.clouds[i].pos;
				newMenu.clouds[i].pos = oldMenu.clouds[i].pos;
			}
		}
		
		// Hiding comes before showing, so passing the current type leaves that menu visible.
		HideMenu(CurrentType);
		ShowMenu(type);
		CurrentType = type;
	}

	void Awake()
	{
		Instance = this;
		
		HideMenu(UIType.MainMenu);
		HideMenu(UIType.OptionsMenu);
		HideMenu(UIType.StatsMenu);
		HideMenu(UIType.StoreMenu);
		HideMenu(UIType.BottlesMenu);
		HideMenu(UIType.LocationMenu);
	}
	
	// Use this for initialization
	void Start ()
	{
		ShowMenu(UIType.MainMenu);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Assigned in Awake; the most recent Awake's instance is the one used.
	/// </summary>
	public static SelectModeSceneController Instance;
}
