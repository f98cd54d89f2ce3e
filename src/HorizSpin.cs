/*
 * Abstract horizontal strip of selectable items that the user drags sideways by touch or mouse;
 * subclasses supply each item's object, the selection marker and the reaction to a selection.
 * Init, run from Start, sizes the strip from the camera width, docks it vertically, limits its
 * slide with a ConfigurableJoint and lays out nbTotalItem children side by side. InputDown records
 * which item was pressed; InputMgr then turns horizontal pointer motion into forces on the
 * rigidbody, or treats a release without a drag as a click. The showing and dragging flags are
 * static, so every spin shares them.
 */
using UnityEngine;
using System.Collections.Generic;

/* Un selecteur qui peut tourner horizontalement en fonction du tactile.
 * Le selecteur gere le clic sur les items
 */

// Classe abstraite
// Concretement, choisir le composant pour chaque item se fait en derivant cette classe
// exemple de la classe CollectionsSpin
public abstract class HorizSpin : MonoBehaviour
{
    private Vector3 prevMousePos;
    private Vector3 initialMousePos;
    private bool isInputDown = false;
    /// <summary>
    /// Index of the item under the last press; ClickOnItem and Unselect act on it.
    /// </summary>
    private int nextSelectable = 0;
    /// <summary>
    /// Index of the last clicked item, or -1 after Unselect.
    /// </summary>
    private int currentSelected = 0;

    /// <summary>
    /// Picks the vertical docking used by GetComputePosition.
    /// </summary>
    protected enumPosSpin posSpin = enumPosSpin.TOP;
    /// <summary>
    /// When false, Update recomputes size and height every frame so the strip follows camera
    /// changes.
    /// </summary>
    public bool isFix = true;
    public bool isSpring = false;
    public bool oneSelectOnly = true;
    protected static bool isShowing = false;

    /// <summary>
    /// World width of one slot, set by InitItemWidth from the camera width.
    /// </summary>
    private float itemWidth;
    protected float itemWidthRatio = 0.2f;
    protected float itemHeightRatio = 0.5f;

    public int nbTotalItem = 9; 
    public float DragForce = 10.0f;


    protected List<HorizSpinItem> itemList;
    protected GameObject visualItemSelected;

    // Methodes abstraites
    public abstract void OnItemSelect(HorizSpinItem item);
    public abstract GameObject InstantiateGameObjectForItem(int i);
    public abstract GameObject InstantiateVisualSelectedItem();


    public enum enumPosSpin
    {
        TOP, BOTTOM, CENTER, NONE
    }

    /// <summary>
    /// Static, so IsDragging reports a drag in any spin and any InputDown resets it.
    /// </summary>
    static bool isStartDrag = false;


    public static bool IsShowing()
    {
        return isShowing;
    }

    /// <summary>
    /// Because isShowing is static, destroying or dismissing any spin makes IsShowing false for
    /// all.
    /// </summary>
    void  OnDestroy()
    {
        isShowing = false;
    }
    
	public void Dismiss()
    {
        Debug.Log("Dismiss");
        isShowing = false;
    }

	public void SelectAll()
    {
        if (oneSelectOnly)
            return ;
        foreach (HorizSpinItem i in itemList)
            i.SetSelected(true);
    }

    protected void Init()
    {
        isShowing = true;
       
        itemList = new List<HorizSpinItem>();

        // Calculer item width
        InitItemWidth();
    
        // Mettre la position
        Vector3 computedPos = GetComputePosition();
        SetPosition(computedPos);

        // Mettre la scale
        this.transform.localScale = new Vector3(nbTotalItem * itemWidth, itemWidth * itemHeightRatio, this.transform.localScale.z);

        // Parametrer la joint
        ConfigurableJoint joint = this.GetComponent<ConfigurableJoint>();
        SoftJointLimit linearLimit;

        linearLimit = new SoftJointLimit();
        // Slide range on each side is half the strip width minus CamUtils.GetCameraWidth, never
        // negative; 9 items of width 2 give a strip 18 wide, and a camera width of 5 leaves 9 - 5
        // = 4 units of travel.
        float limitDiff = this.transform.localScale.x / 2.0f - CamUtils.GetCameraWidth();
		if (limitDiff < 0)
			limitDiff = 0;
        linearLimit.limit = limitDiff;
        // With isSpring the limit bounces and springs back instead of stopping hard.
        if (isSpring)
        { // inertie
            linearLimit.bounciness = 0.2f;
            linearLimit.spring = 50.0f;
            linearLimit.damper = 2.0f;
        }

        joint.linearLimit = linearLimit;

        // Creer les items
        for (int i = 0; i < nbTotalItem; i++)
        {
            GameObject o = InstantiateGameObjectForItem(i);

            // Centres item i in slot i: with 9 items of width 2 on a strip at x=0, item 0 sits at
            // 1 - 9 = -8 and item 8 at +8.
            o.transform.position = new Vector3(this.transform.position.x + itemWidth / 2
                                               - nbTotalItem / 2f * itemWidth + i * itemWidth, this.transform.position.y, this.transform.position.z);

            o.transform.localScale = new Vector3(itemWidth, this.transform.localScale.y, 1.0f);
            o.transform.parent = this.transform;

            // Items start unselected whatever their prefab state.
            o.GetComponent<HorizSpinItem>().SetSelected(false);
            itemList.Add(o.GetComponent<HorizSpinItem>());
        }

        // Creer l'item d'affichage visuel de la selection
        visualItemSelected = InstantiateVisualSelectedItem();
        // The marker stays hidden until ClickOnItem moves it onto the clicked slot.
        if (visualItemSelected != null)
        {
            visualItemSelected.transform.position = new Vector3(itemWidth / 2
                                                                - nbTotalItem / 2f * itemWidth + 6 * itemWidth, this.transform.position.y, visualItemSelected.transform.position.z);

            visualItemSelected.transform.localScale = new Vector3(itemWidth, this.transform.localScale.y, 1.0f);
            visualItemSelected.transform.parent = this.transform;

            visualItemSelected.SetActive(false);
        }
    }

    protected virtual void Start()
    {
        Init();
    }

    public void SetPosition(Vector3 vec)
    {
        this.transform.position = vec;
        // Moving the joint's connected anchor with the strip keeps the slide limit centred on the
        // new position.
        this.GetComponent<ConfigurableJoint>().connectedAnchor = vec;
    }


    Vector3 GetComputePosition()
    {
        // TOP by default: the strip's top edge meets camera y plus GetCameraHeight; BOTTOM mirrors
        // this downward, CENTER uses camera y, NONE keeps the current y.
        Vector3 computedPos = new Vector3(Camera.main.transform.position.x,
                                          CamUtils.GetCameraHeight() + Camera.main.transform.position.y - itemWidth * itemHeightRatio * 0.5f,
                                          this.transform.position.z);
        
        if (posSpin == enumPosSpin.BOTTOM)
            computedPos.y = -CamUtils.GetCameraHeight() + Camera.main.transform.position.y + itemWidth * itemHeightRatio * 0.5f;
        else if (posSpin == enumPosSpin.CENTER)
            computedPos.y = Camera.main.transform.position.y;
        else if (posSpin == enumPosSpin.NONE)
            computedPos.y = this.transform.position.y;

        return computedPos;
    }

    void InitItemWidth()
    {
        // With itemWidthRatio 0.2, a camera width of 10 and a ratio scale of 1, each item is 2
        // units wide.
        itemWidth = CamUtils.GetCameraWidth() * itemWidthRatio / CamUtils.GetRatioScale();
    }

    protected virtual void Update()
    {
        InputMgr();

        // Only height follows the camera here; x is left to the joint and drag forces, so only the
        // anchor's y is updated.
        if (!isFix)
        {
            InitItemWidth();

            this.transform.localScale = new Vector3(nbTotalItem * itemWidth, itemWidth * itemHeightRatio, this.transform.localScale.z);

            Vector3 computedPos = GetComputePosition();
            this.transform.position = new Vector3(this.transform.position.x, computedPos.y, this.transform.position.z);
            this.GetComponent<ConfigurableJoint>().connectedAnchor = 
                new Vector3(this.GetComponent<ConfigurableJoint>().connectedAnchor.x, computedPos.y, this.transform.position.z);
        }
    }


    // Renvois true si la souris est actuellement en haut du spin
    public bool IsInputDown()
    {
        return isInputDown;
    }

    public void InputDown(Vector3 pos)
    {
        isInputDown = true;
        isStartDrag = false;

        // Drag detection compares screen-space mouse positions, while the item id comes from the
        // world position passed in.
        initialMousePos = Input.mousePosition;

        nextSelectable = GetId(pos.x);
    }

    public int GetId(float x)
    {
		// Converts world x to a slot counted from the strip's left edge: with 9 items of width 2
		// at x=0, x=-8.5 gives (-8.5 + 9) / 2 = 0.25, truncated to 0.
		return (int)((x - (this.transform.position.x - itemWidth * nbTotalItem / 2f)) / itemWidth);
    }

    public float GetPosX(int Id)
    {
		// Inverse of GetId, giving the centre x of a slot with the same formula as the layout in
		// Init.
		return (this.transform.position.x + itemWidth / 2 - nbTotalItem / 2f * itemWidth + Id * itemWidth);
    }

    public void Unselect()
    {
        if (visualItemSelected != null)
        {
            visualItemSelected.SetActive(false);
        }
        // Clears only the item under the last press; in multi-select mode other selected items
        // stay selected.
        itemList[nextSelectable].SetSelected(false);
        currentSelected = -1;
    }

    public void ClickOnItem()
    {
        // Clicking the current item while it is selected turns it off; any other click selects.
        if (itemList[nextSelectable].IsSelected() && nextSelectable == currentSelected)
        {
            Unselect();
        }
        else
        {
            if (visualItemSelected != null)
            {
                visualItemSelected.transform.position = new Vector3(GetPosX(nextSelectable), visualItemSelected.transform.position.y, visualItemSelected.transform.position.z);
                visualItemSelected.SetActive(true);
            }

            // In single-select mode the previous item is cleared before the new one toggles; in
            // multi-select mode SwitchSelect can turn off an earlier pick, and OnItemSelect is
            // still called.
            if (currentSelected != -1 && oneSelectOnly)
                itemList[currentSelected].SetSelected(false);

            itemList[nextSelectable].SwitchSelect();

            currentSelected = nextSelectable;

            OnItemSelect(itemList[currentSelected]);
        }
    }

    void InputMgr()
    {
        // S'il y a drag of the spin and that Input is down (mouse or finger)
        if (isInputDown)
        {
            if (!isStartDrag)
            {
                // A press becomes a drag once the pointer moves more than 3% of screen width
                // sideways from where it went down, e.g. 31 pixels on a 1000-pixel screen.
                if (Mathf.Abs(Input.mousePosition.x - initialMousePos.x) / Screen.width > 0.03f)
                {
                    isStartDrag = true;
                    prevMousePos = Input.mousePosition;
                }
            }
            else
            {
                // Pointer travel since the last frame, as a fraction of screen width, times 10000,
                // DragForce and frame time: 10 pixels on a 1000-pixel screen with DragForce 10 at
                // 0.02 s gives 0.01 * 10000 * 10 * 0.02 = 20.
                Vector3 force = new Vector3((Input.mousePosition.x - prevMousePos.x) / Screen.width * 10000 * DragForce * Time.deltaTime, 0, 0);

                this.rigidbody.AddForce(force);
                prevMousePos = Input.mousePosition;
            }
        }

        // A release that never became a drag counts as a click on the pressed item.
        if (Input.GetMouseButtonUp(0) && isInputDown)
        {
            if (!isStartDrag)
            {
                ClickOnItem();
            }

            isInputDown = false;
            isStartDrag = false;
        }
    }

    // Renvoi null si unselect, sinon renvois l'objet selectionne
    public HorizSpinItem GetCurrentItemSelected()
    {
        if (!IsItemSelected())
            return null;
        return itemList[currentSelected];
    }

    public bool IsItemSelected()
    {
        // Selection is read from the marker's visibility, so a subclass that returns no marker
        // never reports a selection.
        if (!visualItemSelected)
            return false;
        if (visualItemSelected.activeSelf)
            return true;
        return false;
    }

    public static bool IsDragging()
    {
        return isStartDrag;
    }
}
