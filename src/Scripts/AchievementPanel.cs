/*
 * Fills the achievement panel for one entry, keying the translated title and description, the
 * completed marker and the icon sprite by the entry's ID and showing its reward as text.
 */
using UnityEngine;

public class AchievementPanel : MonoBehaviour 
{
    public tk2dTextMesh     title;
    public tk2dTextMesh     description;
    public GameObject       completed;
    public tk2dTextMesh     reward;
    public tk2dSprite       icon;

    public void SetToAchievement(Achievement achievement)
    {
        title.text = AVLanguageText.GetTranslation("achname" + achievement.ID);
        description.text   = AVLanguageText.GetTranslation("achdesc" + achievement.ID);
        reward.text     = achievement.Reward + string.Empty;
        completed.SetActive(Settings.achievementCompleted[achievement.ID]);
        
        icon.SetSprite("ach-" + achievement.ID);

        // Incomplete entries get a 50% grey tint with the sprite's alpha kept; completed ones
        // reset to white.
        if (!Settings.achievementCompleted[achievement.ID])
        {
            Color c = icon.color;

            c.r = .5f;
            c.g = .5f;
            c.b = .5f;

            icon.color = c;
        }
        else
        {
            icon.color = Color.white;
        }
    }
}
