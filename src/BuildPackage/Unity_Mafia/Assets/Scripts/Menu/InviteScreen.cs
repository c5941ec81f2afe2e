/*
 * Drives the friend-invite screens. One frame after opening, each row gets its index, the cached
 * friends' user names and the menu. A row's invite button fills the list with one selector per
 * cached friend, and the two invite buttons pass the ticked friends, or all listed ones, to
 * AVFacebook.InviteUsers. Back and Escape go to the title, while the list's back button calls
 * ToInviteScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AVSharedScripts;

public class InviteScreen : MonoBehaviour
{
    public FacebookInvite[] rows;
    public AVtk2dButton backBtn;
    public MenuController menu;

    // The friend list (MenuController.inviteScreen2).
    public FacebookInviteSelector selectorTemplate;
    public GameObject list;
    public GameObject rightAnchor;
    public AVtk2dButton inviteSelectedBtn;
    public AVtk2dButton inviteAllBtn;
    public AVtk2dButton listBackBtn;

    List<FacebookInviteSelector> selectors = new List<FacebookInviteSelector>();

    void OnEnable()
    {
        StartCoroutine(SetUpRows());
    }

    // MenuController.ToInviteScreen logs in after opening the screen.
    IEnumerator SetUpRows()
    {
        // The first step runs inside StartCoroutine during OnEnable, so yielding once defers the
        // cache read to the next frame.
        yield return null;
        List<string> invitees = new List<string>();
        foreach (AVFacebookUser friend in AVFacebook.Instance.GetCachedFriends())
        {
            invitees.Add(friend.UserName);
        }
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].UpdatePositions(i, invitees, menu);
        }
    }

    void Start()
    {
        backBtn.UIItem.OnClick += menu.ToTitle;
        listBackBtn.UIItem.OnClick += menu.ToInviteScreen;
        inviteSelectedBtn.UIItem.OnClick += delegate { Invite(false); };
        inviteAllBtn.UIItem.OnClick += delegate { Invite(true); };
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].inviteBtn.UIItem.OnClick += ShowFriends;
        }
    }

    void ShowFriends()
    {
        // Old selectors are destroyed and forgotten first, so reopening the list rebuilds it
        // instead of stacking a second copy.
        foreach (FacebookInviteSelector s in selectors)
        {
            Destroy(s.gameObject);
        }
        selectors.Clear();
        foreach (AVFacebookUser friend in AVFacebook.Instance.GetCachedFriends())
        {
            FacebookInviteSelector s = (FacebookInviteSelector)Object.Instantiate(selectorTemplate);
            s.name = "friend" + (selectors.Count + 1);
            s.transform.parent = list.transform;
            // Count is read before the Add, so the first selector is friend1 at y 0, the second
            // friend2 at -0.5, and so on.
            s.transform.localPosition = new Vector3(0, -0.5f * selectors.Count, 0);
            s.SetUp(rightAnchor, friend);
            selectors.Add(s);
        }
    }

    void Invite(bool all)
    {
        List<AVFacebookUser> ids = new List<AVFacebookUser>();
        foreach (FacebookInviteSelector s in selectors)
        {
            // With all set, every listed friend is invited whether ticked or not. If the list was
            // never opened, selectors is empty and InviteUsers gets an empty list.
            if (all || s.tickBox.IsSelected())
            {
                ids.Add(s.friend);
            }
        }
        AVFacebook.Instance.InviteUsers(ids, "Mafia Shootout 2", "Come and play Mafia Shootout 2");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            menu.ToTitle();
        }
    }
}
