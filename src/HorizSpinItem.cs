/*
 * Holds a spin item's selected flag; toggling goes through the virtual SetSelected so subclasses
 * can react.
 */
using UnityEngine;

/* Item du spin
 */

public class HorizSpinItem : MonoBehaviour
{
    private bool isSelected = false;

    public bool IsSelected()
    {
        return isSelected;
    }

    public virtual void SetSelected(bool b)
    {
        isSelected = b;
    }

    public void SwitchSelect()
    {
        SetSelected(! IsSelected());
    }
}
