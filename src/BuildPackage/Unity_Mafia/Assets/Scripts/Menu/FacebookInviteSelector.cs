/*
 * One row in a friend picker. SetUp stores the friend and the right anchor, then calls UpdateInfo.
 * UpdateInfo lays out the tick box and poke button relative to that anchor, sets the name and the
 * profile picture (now, or once downloaded), and shows the tick box with the poke button hidden.
 * Clicking poke sends an invite to this single friend.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class FacebookInviteSelector : MonoBehaviour
{
    public GameObject rightAnchor;
    public AVtk2dSelectButton tickBox;
    public tk2dTextMesh nameTxt;
    public GameObject profileImage;
    public AVtk2dButton pokeBtn;

    public AVSharedScripts.AVFacebookUser friend;

    /// <summary>
    /// This must run before UpdateInfo can work, since UpdateInfo reads both rightAnchor and
    /// friend.
    /// </summary>
    public void SetUp(GameObject right, AVSharedScripts.AVFacebookUser friend)
    {
        this.friend = friend;
        rightAnchor = right;
        UpdateInfo();
    }

    void Start()
    {
        pokeBtn.UIItem.OnClick += PokeClick;
    }

    void PokeClick()
    {
        List<AVSharedScripts.AVFacebookUser> ids = new List<AVSharedScripts.AVFacebookUser>();
        ids.Add(friend);
        // Wraps the one friend in a list because InviteUsers takes a list.
        AVSharedScripts.AVFacebook.Instance.InviteUsers(ids, "Mafia Shootout 2", "Come and play Mafia Shootout 2");
    }

	public void UpdateInfo () {
        
        tickBox.transform.position = new Vector3(rightAnchor.transform.position.x - 0.35f, tickBox.transform.position.y, tickBox.transform.position.z);
        // The poke button sits 0.7 units left of the anchor and takes the tick box's y and z.
        pokeBtn.transform.position = new Vector3(rightAnchor.transform.position.x - 0.7f, tickBox.transform.position.y, tickBox.transform.position.z);
        nameTxt.text = friend.UserName;
        if (friend.ProfilePicture != null)
        {
            profileImage.renderer.material.mainTexture = friend.ProfilePicture;
        }
        else
        {
            // The picture is applied later by ImageDownloaded.
            friend.OnProfilePictureDownloaded += ImageDownloaded;
        }

        pokeBtn.gameObject.SetActive(false);
        tickBox.gameObject.SetActive(true);
	}

    /// <summary>
    /// Ignores the texture argument and rereads friend.ProfilePicture, setting it only if it is
    /// non-null.
    /// </summary>
    void ImageDownloaded(Texture2D t)
    {
        if (friend.ProfilePicture != null)
        {

            profileImage.renderer.material.mainTexture = friend.ProfilePicture;
        }
    }
    void Update() { 
        
    }
}
