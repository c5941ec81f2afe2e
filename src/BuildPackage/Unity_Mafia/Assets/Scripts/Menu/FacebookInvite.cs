/*
 * Drives one row of an invite-reward ladder. UpdatePositions stores the row's slot index, the list
 * of invited names and the menu controller, and then sets which controls show: the invite button,
 * the claim button, or the invitee's name. The reward amount comes from a fixed table indexed by
 * slot. ClaimClick marks the slot as claimed in Settings, redraws the row by calling
 * UpdatePositions again, and adds the reward to the Settings counters. UpdatePositions must run
 * before either button is clicked, because the click handlers read the fields it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[System.Serializable]
public class FacebookInvite : MonoBehaviour
{
    public GameObject rightAnchor;
    public tk2dSprite rewardIcon;
    public tk2dTextMesh rewardText;
    public AVtk2dButton inviteBtn;
    public AVtk2dButton claimBtn;
    public tk2dTextMesh nameTxt;
    public GameObject fbImage;
    MenuController menuController;
    public tk2dTextMesh positionTxt;


    /// <summary>
    /// Both fields are set only by UpdatePositions, and are read later by ClaimClick and SetImage.
    /// </summary>
    List<string> invitees;
    int position;

    /// <summary>
    /// There are 20 entries, one per slot from 0 to 19. Each entry sets at most one field, and
    /// every other field stays at zero. The last entry sets nothing, so slot 19 shows empty reward
    /// text, and its claim unlocks rockets instead.
    /// </summary>
    InviteReward[] invites = new InviteReward[]{
        new InviteReward(){money = 400},
        new InviteReward(){grenades = 3},
        new InviteReward(){xp = 250},
        new InviteReward(){repairKit = 2},
        new InviteReward(){money = 1000},
        new InviteReward(){oil = 5},
        new InviteReward(){xp = 500},
        new InviteReward(){spikes = 5},
        new InviteReward(){money = 2000},
        new InviteReward(){repairKit = 5},
        new InviteReward(){xp = 750},
        new InviteReward(){smoke = 5},
        new InviteReward(){money = 4000},
        new InviteReward(){molotov = 5},
        new InviteReward(){xp = 1000},
        new InviteReward(){repairKit = 10},
        new InviteReward(){money = 8000},
        new InviteReward(){repairKit = 15},
        new InviteReward(){xp = 2000},
        new InviteReward()
    };

    void Start()
    {
        inviteBtn.UIItem.OnClick += InviteClick;
        claimBtn.UIItem.OnClick += ClaimClick;

    }

    /// <summary>
    /// Marks the slot claimed, redraws the row, then adds every reward field to its Settings
    /// counter. Fields that are zero add nothing.
    /// </summary>
    void ClaimClick()
    {
        Debug.Log("claimBtn");
        // This has to happen before the redraw below. The refresh then takes the claimed branch,
        // which hides the claim button and shows the name.
        Settings.claimedInvite[position] = true;
        // Slot 19 is the final, empty-reward slot. It unlocks rockets and sets turret 7 to level
        // 0, but only while that turret is still at -1.
        if (position == 19 && Settings.turretLevel[7] == -1){
            Settings.unlockedRockets = true;
            Settings.turretLevel[7] = 0;
        }

        // Redraws with the same stored slot, list and controller.
        UpdatePositions(position, invitees, menuController);
        InviteReward reward = invites[position];
        // The dropCount indices used here are 0 grenades, 1 oil, 3 spikes, 4 smoke, 5 molotov and
        // 6 rocket.
        Settings.dropCount[0] += reward.grenades;
        Settings.dropCount[5] += reward.molotov;
        Settings.money += reward.money;
        Settings.dropCount[1] += reward.oil;
        Settings.repairKit += reward.repairKit;
        Settings.dropCount[6] += reward.rocket;
        Settings.dropCount[4] += reward.smoke;
        Settings.dropCount[3] += reward.spikes;
        Settings.exp += reward.xp;



    }

    void InviteClick()
    {
        menuController.ToInviteScreen2();
    }

    /// <summary>
    /// Shows a one-based slot number and starts Reposition. It then chooses a state by comparing
    /// the slot with invitees.Count, and finally writes the first non-zero reward amount.
    /// </summary>
    public void UpdatePositions(int position, List<string> invitees, MenuController menuController)
    {
        this.invitees = invitees;
        this.position = position;
        positionTxt.text = "" + (position + 1);
        this.menuController = menuController;
        AVSharedScripts.AVFacebook.Instance.GetCachedFriends();
        StartCoroutine(Reposition());
        // With 3 invitees, slots 0 to 2 show a name or a claim button, and slot 3 shows the invite
        // button. Slots 4 and above show "-" with no button.
        if (position > invitees.Count)
        {

            inviteBtn.gameObject.SetActive(false);
            nameTxt.gameObject.SetActive(true);
            nameTxt.text = "-";
            claimBtn.gameObject.SetActive(false);

        }
        else if (position == invitees.Count)
        {
            inviteBtn.gameObject.SetActive(true);
            nameTxt.gameObject.SetActive(false);
            claimBtn.gameObject.SetActive(false);
        }
        else
        {

            // When the reward is unclaimed, the name text is filled in but kept hidden, so only
            // the claim button shows.
            if (!Settings.claimedInvite[position])
            {
                inviteBtn.gameObject.SetActive(false);
                nameTxt.gameObject.SetActive(false);
                nameTxt.text = invitees[position];
                claimBtn.gameObject.SetActive(true);
            }
            else
            {
                inviteBtn.gameObject.SetActive(false);
                claimBtn.gameObject.SetActive(false);
                nameTxt.gameObject.SetActive(true);
                nameTxt.text = invitees[position];
            }

            // Matches friends by exact UserName against the invitee string. Every match sets the
            // picture.
            AVSharedScripts.AVFacebookUser[] friends = AVSharedScripts.AVFacebook.Instance.GetCachedFriends();
            foreach (AVSharedScripts.AVFacebookUser user in friends)
            {


                if (user.UserName.Equals(invitees[position]))
                {
                    if (user.ProfilePicture != null)
                    {

                        fbImage.renderer.material.mainTexture = user.ProfilePicture;
                    }
                    else
                    {

                        // If the picture isn't ready yet, a handler is added that calls SetImage
                        // when the download completes. SetImage looks up the friend again using
                        // the stored position.
                        user.OnProfilePictureDownloaded += delegate(Texture2D t)
                        {
                            SetImage();
                        };


                    }
                }
            }
        }

        // The checks run in this order: money, grenades, molotov, oil, repairKit, rocket, smoke,
        // spikes, xp. For example, slot 1 {grenades = 3} formats 3, and slot 19 falls through to
        // empty text.
        InviteReward reward = invites[position];
        if (reward.money != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.money, " ");
        }
        else if (reward.grenades != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.grenades, " ");
        }
        else if (reward.molotov != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.molotov, " ");
        }
        else if (reward.oil != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.oil, " ");
        }
        else if (reward.repairKit != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.repairKit, " ");
        }
        else if (reward.rocket != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.rocket, " ");
        }
        else if (reward.smoke != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.smoke, " ");
        }
        else if (reward.spikes != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.spikes, " ");
        }
        else if (reward.xp != 0)
        {
            rewardText.text = AVMathFunctions.NumberCoder(reward.xp, " ");
        }
        else
        {
            rewardText.text = string.Empty;
        }
    }

    /// <summary>
    /// Repeats the friend lookup from UpdatePositions using the stored invitees and position. If a
    /// matching friend still has no picture, it subscribes itself again.
    /// </summary>
    void SetImage()
    {
        AVSharedScripts.AVFacebookUser[] friends = AVSharedScripts.AVFacebook.Instance.GetCachedFriends();
        foreach (AVSharedScripts.AVFacebookUser user in friends)
        {
            if (user.UserName.Equals(invitees[position]))
            {
                if (user.ProfilePicture != null)
                {

                    fbImage.renderer.material.mainTexture = user.ProfilePicture;
                }
                else
                {

                    user.OnProfilePictureDownloaded += delegate(Texture2D t)
                    {
                        SetImage();
                    };


                }
            }
        }
    }


    /// <summary>
    /// Waits until the end of the frame, then shows the reward icon 0.35 units left of the right
    /// anchor, keeping its own y and z.
    /// </summary>
    IEnumerator Reposition()
    {
        yield return new WaitForEndOfFrame();
        rewardIcon.gameObject.SetActive(true);
        rewardIcon.transform.position = new Vector3(rightAnchor.transform.position.x - 0.35f, rewardIcon.transform.position.y, rewardIcon.transform.position.z);
    }
}

/// <summary>
/// Plain counters, all zero by default. The invites table sets one field per entry.
/// </summary>
public class InviteReward
{
    public int money;
    public int xp;
    public int grenades;
    public int oil;
    public int smoke;
    public int spikes;
    public int molotov;
    public int rocket;
    public int repairKit;
}
