/*
 * Popup panel that can stack a column of buttons from a label array and scale itself to the camera
 * width. Init resets the scale to 1, lays out and parents one button per label, then rescales so
 * the buttons scale with the panel.
 */
using UnityEngine;

public class PopUp : PopUpBase
{
    private const float marginRatioBetweenButtons = 1.1f;
    public TextMesh textTitle;

    protected float offSetYButton = -1;

	// Use this for initialization
    protected override void Start()
    {
        base.Start();
    
    }

    public void Init(string[] label)
    {
        transform.localScale = new Vector3(1, 1, 1);

        if (label != null)
        {

            for (int i = 0; i < label.Length; ++i)
            {
                GameObject buttonGameObject = (GameObject)Instantiate(Resources.Load("HUD/Button"));
                Button button = buttonGameObject.GetComponent<Button>();

                // The top button's y centres the column: with 3 labels, button height 1, panel y 0
                // and offSetYButton -1, it is 1.65 - 0.5 - 1 = 0.15, and later buttons step down
                // by 1.1 to -0.95 and -2.05.
                float OffSetY = transform.position.y + (marginRatioBetweenButtons * button.transform.localScale.y * label.Length) / 2.0f - button.transform.localScale.y / 2 + offSetYButton;

                button.SetLabel(label[i]);
                // The label index becomes the button id that ClickOnButton switches on.
                button.SetId(i);
                button.transform.parent = transform;
                button.transform.position = new Vector3(transform.position.x, OffSetY - i * (marginRatioBetweenButtons * button.transform.localScale.y), transform.position.z - 0.1f);
            }

        }
        // Width becomes a tenth of the camera width and height keeps the y/x ratio; after the
        // reset to 1 both become width/10, e.g. 2 for a camera width of 20.
        transform.localScale = new Vector3(CamUtils.GetCameraWidth() / 10.0f, transform.localScale.y / transform.localScale.x * CamUtils.GetCameraWidth() / 10, transform.localScale.z);
        
        
    }
}
