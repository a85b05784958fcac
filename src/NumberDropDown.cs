/*
 * Builds one text item per integer option from a template, hands them to a drop-down, and keeps
 * the chosen option in PlayerPrefs. Two keys are stored: the selected index under the pref name
 * plus "selected", and the chosen number under the pref name itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberDropDown : MonoBehaviour
{
    public PrefNamesInt prefName;
    public DropDown dropDown;
    protected string prefNameSelected;
    public int[] options;
    public SpriteText model;
    private List<SpriteText> children = new List<SpriteText>();

    protected void Start()
    {
        prefNameSelected = prefName + "selected";
        foreach (var opt in options)
        {
            SpriteText item = Instantiate(model) as SpriteText;
            item.Text = opt.ToString();
            item.gameObject.name = item.Text;
            item.transform.parent = transform;
            children.Add(item);
        }
        Destroy(model.gameObject);
        foreach (var child in children)
        {
            dropDown.AddElement(child.gameObject);
        }
        int intVal;
        // GetInt returns 0 for a missing key, so on first run or when index 0 is saved, the first
        // option's number is written.
        if (PlayerPrefs.GetInt(prefNameSelected) == 0 && int.TryParse(children[0].text, out intVal))
        {
            PlayerPrefs.SetInt(prefName.ToString(), intVal);
        }
        dropDown.ChangeSelected(PlayerPrefs.GetInt(prefNameSelected));
        // Subscribing after the initial selection means any event raised during that call skips
        // the handler.
        dropDown.SelectionChanged += HandleDropDownSelectionChanged;
    }

    protected void HandleDropDownSelectionChanged(int selected)
    {
        if (!string.IsNullOrEmpty(prefName.ToString()))
        {
            PlayerPrefs.SetInt(prefNameSelected, selected);
            int intVal;
            // Elements were added in the order of children, so the selected index maps straight to
            // its item.
            if (int.TryParse(children[selected].text, out intVal))
            {
                PlayerPrefs.SetInt(prefName.ToString(), intVal);
            }
        }
    }
}
