/*
 * Base for entries of a menu list that subclasses draw through DisplayButton. Each entry holds its
 * own flags plus a Buttons list of the entries the helpers below walk. Checked and selected states
 * follow the bought flag: a bought entry is never checked, and only a bought entry becomes
 * selected. Id lookups map a list of ids to entries in the same order, optionally dropping bought
 * ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class MenuListButton
{
    [Serializable]
    public class ButtonInfo
    {
        public Rect backgroundRect;
        public Rect nameRect;
    }
    /// <summary>
    /// padding is the vertical offset MenuScreen.DisplayButtonsSeries has reached; handleTap is
    /// false while a dialog is open or when a touch just ended after a drag, so a drag release is
    /// not taken as a tap.
    /// </summary>
    abstract public void DisplayButton(float padding, bool handleTap);

    public string Id { get; set; }
    public string Name { get; set; }
    public bool IsChecked { get; private set; }
    public bool IsBought { get; set; }
    public bool IsSelected { get; set; }
    public string Description { get; protected set; }
    public Texture2D ButtonBackground { get; set; }
    public GUISkin MenuSkin { get; set; }
    public ButtonInfo Info { get; set; }
    public ButtonInfo CheckedInfo { get; set; }
    public Font ButtonNameFont { get; set; }

    /// <summary>
    /// Only subclasses assign this; the loops and queries below throw a NullReferenceException if
    /// it is still null.
    /// </summary>
    public List<MenuListButton> Buttons { get; protected set; }

    public void UncheckAll()
    {
        foreach (MenuListButton button in Buttons)
            button.IsChecked = false;
    }

    public void UnselectAll()
    {
        foreach (MenuListButton button in Buttons)
            button.IsSelected = false;
    }

    public void SetChecked(MenuListButton button)
    {
        // Toggles only unbought entries: unchecked becomes checked, a second call unchecks; a
        // bought entry is forced to false.
        if (button.IsBought)
            button.IsChecked = false;
        else
            button.IsChecked = !button.IsChecked;
    }

    public void SetSelected(MenuListButton button)
    {
        button.IsSelected = button.IsBought;
    }

    private MenuListButton GetButtonById(string id)
    {
        // First() throws InvalidOperationException when no entry has the id; with duplicate ids
        // the earliest entry in Buttons wins.
        return (from button in Buttons where button.Id == id select button).First();
    }

    public List<MenuListButton> GetButtonsById(List<string> ids)
    {
        // Keeps the order of ids, and a repeated id yields the same entry twice.
        return (from id in ids select GetButtonById(id)).ToList();
    }

    public List<MenuListButton> GetNonBoughtButtonsById(List<string> ids)
    {
        return (from button in GetButtonsById(ids) where !button.IsBought select button).ToList();
    }
}
