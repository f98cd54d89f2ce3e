/*
 * Friend portrait marker that holds a level number and places itself beside that level's button on
 * the level-select screen, showing a texture and the same name on two text meshes. Clicks are
 * forwarded through eventOnClick, and textures can arrive through OnPortraitTextureUpdate.
 */
using UnityEngine;

public class Portrait : MonoBehaviour
{
    public GameObject portrait;
    int level;


    public EventHandler eventOnClick;
    public TextMesh textWhite;
    public TextMesh textBlack;
    // Use this for initialization
    void Start()
    {


    }

    public GameObject GetVisual()
    {
        return portrait;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetText(string txt)
    {
        textWhite.text = txt;
        textBlack.text = txt;
    }

    public void Init(FBFriendAccount friendAccount)
    {
    }


    public void SetTextEnable(bool b)
    {
        textWhite.gameObject.SetActive(b);
        textBlack.gameObject.SetActive(b);
    }
    
    public void OnEventMouseUp()
    { 
        // Listeners receive this portrait and 0.
        if(eventOnClick != null)
        eventOnClick(this, 0);

        
    }

    public void SetLevel(int _level)
    {
        
        level = _level;
        
        UpdatePosition();

    }

    public void SetTexture(Texture tex)
    {
            portrait.renderer.material.mainTexture = tex;
    }

    public int GetLevel()
    {
        return level;
    }


    public void OnPortraitTextureUpdate(UnityEngine.Object o, int e)
    {
        // An object that is not a Texture yields null, which is still assigned.
        Texture tex = o as Texture;
        SetTexture(tex);
    }
    /// <summary>
    /// Looks up the button named Button_ plus the level string. If it is absent and the level is
    /// above 1, SetLevel(level - 1) reruns this lookup, so level 5 with no button falls back to
    /// level 4's button.
    /// </summary>
    public void UpdatePosition()
    {
        gameObject.SetActive(true);
        string nameButton = "Button_" + LevelSelectManager.GetStringLevel(GetLevel());
        GameObject button = GameObject.Find(nameButton);


        if (button == null && GetLevel() > 1)
        {
            nameButton = "Button_" + LevelSelectManager.GetStringLevel(GetLevel() - 1);
            button = GameObject.Find(nameButton);
            SetLevel(GetLevel() - 1);	
        }
        if (button != null)
        {
            transform.position = new Vector3(button.transform.position.x, button.transform.position.y, transform.position.z);

            // A portrait at a button right of x 0 is shifted 0.5 left, otherwise 0.5 right, and in
            // both cases 0.75 down.
            if (transform.position.x > 0)
            {
                transform.Translate(-0.5f, -0.75f, 0);
            }
            else
            {
                transform.Translate(0.5f, -0.75f, 0);
            }
        }
        else
        {
            Debug.Log("Cant find level");
        }
    }
}
