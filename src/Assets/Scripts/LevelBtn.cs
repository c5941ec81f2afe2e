/*
 * Sets up one level-select button from the saved records and starts that level when it is clicked
 * while unlocked. SetMenuController stores the level number and the menu, and picks boss, locked,
 * current or unlocked styling from Settings.record, where -1 is treated as an uncleared level.
 * When the player is logged in to Facebook, it also shows the picture of a friend whose score
 * matches this level.
 */
using UnityEngine;
using AVSharedScripts;

public class LevelBtn : MonoBehaviour
{
    public GameObject bossBack, back, currentBack;

    public tk2dTextMesh levelText;

    public GameObject lockSprite, fbImage;

    private MenuController menu;

    private int levelNum;

    private bool locked = false;

    public void SetMenuController(MenuController menu, int levelNum)
    {
        this.levelNum = levelNum;
        fbImage.SetActive(false);

        if (AVFacebook.Instance.IsLoggedIn())
        {
            FindImage();
        }
        else
        {
            fbImage.SetActive(false);
        }

        this.menu = menu;
        levelText.text = string.Empty + (levelNum + 1);
        // Removing the handler before adding it keeps a single MeClick handler when the same
        // button is set up more than once.
        GetComponent<tk2dUIItem>().OnClick -= MeClick;
        GetComponent<tk2dUIItem>().OnClick += MeClick;

        // Every twentieth level is a boss level: levelNum 19, 39 and so on.
        if ((levelNum + 1) % 20 == 0)
        {
            SetToBoss();
        }
        else if (levelNum == 0)
        {
            if (Settings.record[0] == -1)
            {
                SetToRed();
            }
            else
            {
                SetToUnlocked();
            }
        }
        else if (Settings.record[levelNum - 1] == -1)
        {
            SetToLocked();
        }
        else if (Settings.record[levelNum + 1] == -1 && Settings.record[levelNum] == -1)
        {
            SetToRed();
        }
        else if (Settings.record[levelNum] != -1)
        {
            SetToUnlocked();
        }
    }

    void FindImage()
    {
        var friends = AVFacebook.Instance.GetCachedFriends();

        for (int i = 0; i < friends.Length; i++)
        {
            // Uses the first friend, other than the current user, whose Score equals this level
            // index.
            if (friends[i].Score == levelNum && friends[i].ID != AVFacebook.Instance.GetCurrentUserId())
            {
                if (friends[i].ProfilePicture != null)
                {
                    fbImage.renderer.material.mainTexture = friends[i].ProfilePicture;
                }
                else
                {
                    // The image is shown before the download finishes; the texture is assigned
                    // when OnProfilePictureDownloaded fires.
                    GetImage(friends[i]);
                }

                fbImage.SetActive(true);
                return;
            }
        }

        fbImage.SetActive(false);
    }

    void GetImage(AVFacebookUser friend)
    {
        friend.OnProfilePictureDownloaded += delegate
        {
            fbImage.renderer.material.mainTexture = friend.ProfilePicture;
        };
    }

    public void SetToRed()
    {
        back.SetActive(true);
        currentBack.SetActive(true);
        bossBack.SetActive(false);
        lockSprite.SetActive(false);
        locked = false;
    }

    public void SetToBoss()
    {
        back.SetActive(false);
        currentBack.SetActive(false);
        bossBack.SetActive(true);
        
        // A boss level stays locked until the level before it has a record.
        if (Settings.record[levelNum - 1] == -1)
        {
            lockSprite.SetActive(true);
            locked = true;
        }
        else
        {
            lockSprite.SetActive(false);
            locked = false;
        }
    }

    public void SetToUnlocked()
    {
        back.SetActive(true);
        currentBack.SetActive(false);
        bossBack.SetActive(false);
        lockSprite.SetActive(false);
        locked = false;
    }

    public void SetToLocked()
    {
        back.SetActive(true);
        currentBack.SetActive(false);
        bossBack.SetActive(false);
        lockSprite.SetActive(true);
        locked = true;
    }

    private void MeClick()
    {
        if (!locked)
        {
            Settings.level = levelNum;
            menu.ToGame();
        }
    }
}
