/*
 * Holds one friend account's id, name, install flag, progress level and avatar, and ties them to
 * an on-screen level portrait. UpdateTexture downloads the avatar and hands it to SetTexture,
 * which forwards it through raiseTextureUpdate to whichever handler CreatePortrait bound. ReInit
 * creates or refreshes that portrait only for friends who have the app and a level above zero, so
 * the level from SetData must be set before it is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Prime31;
public class FBFriendAccount
{
    private string id;
    private string name;

    protected bool installed;
    private int progressLevel;
    protected Texture texture;
    private string textureLink;

    protected Portrait portrait;
    /// <summary>
    /// Invoked by SetTexture with the new texture and 0; CreatePortrait replaces any earlier
    /// subscribers with the portrait's handler.
    /// </summary>
    public EventHandler raiseTextureUpdate;

    public FBFriendAccount()
    {

    }

    public void SetId(string _id)
    {
        id = _id;
    }
    public string GetId()
    {
        return id;
    }

    public void SetName(string _name)
    {
        name = _name;
    }
    public string GetName()
    {
        return name;
    }

    public Portrait GetPortrait()
    {
        return portrait;
    }

    public virtual bool isAppInstalled()
    {
        return installed;
    }
    public void SetInstalled(bool b)
    {
        installed = b;
    }

    /// <summary>
    /// Coroutine that polls every 0.01 s until the download from textureLink finishes; a failed
    /// request or a response without a texture leaves the current texture untouched.
    /// </summary>
    public IEnumerator UpdateTexture()
    {
        WWW www = new WWW(textureLink);

        while(!www.isDone)
            yield return new WaitForSeconds(0.01f);

        if (www.error == null)
        {
            if (www.texture != null)
            {
                SetTexture(www.texture);
            }
        }
    }
    public Texture GetTexture()
    {
        return texture;
    }
    public void SetTexture(Texture _texture)
    {
        texture = _texture;

        if (raiseTextureUpdate != null)
        {
            raiseTextureUpdate(_texture,0);
        }
        Debug.Log("Raise tex");
    }

    public void SetTextureLink(string str)
    {
        textureLink = str;
    }
    public int GetProgressLevel()
    {
        return progressLevel;
    }
    public void SetProgressLevel(int level)
    {
        progressLevel=level;
    }

    public void SetData(Dictionary<string,object> data)
    {
        // Only CurrentLevel is read; if the key is absent the level stays as it was, and a
        // non-integer value makes int.Parse throw.
        if(data.ContainsKey("CurrentLevel"))
            SetProgressLevel(int.Parse(data["CurrentLevel"].ToString()));
    }

	public virtual void ReInit()
	{
        // Example: an installed friend at level 0 gets no portrait, while one at level 3 does.
        if (isAppInstalled() && GetProgressLevel() > 0)
            CreatePortrait();
	}

    public void CreatePortrait()
    {
        if (portrait != null)
        {
            portrait.SetLevel(GetProgressLevel());
            portrait.SetText(GetName());
        }
        else
        {
            portrait = LevelSelectManager.GetInstance().InstantiatePortrait();
            portrait.SetLevel(GetProgressLevel());
            portrait.SetText(GetName());

            // Clearing first makes the new portrait the only listener, so later textures no longer
            // reach any earlier handler.
            raiseTextureUpdate = null;
            raiseTextureUpdate += portrait.OnPortraitTextureUpdate;

            // Replays a texture that was downloaded before the portrait existed.
            if (texture != null)
                SetTexture(texture);

            PortraitMgr.AddLevelPortraits(portrait);
        }
    }
}
