/*
 * Refreshes the statistics screen each time it is enabled. Each achievement goes on the panel with
 * the same index, each stored total is formatted by NumberCoder, and accuracy is hits over shots
 * fired as a whole percent. Back and Escape return to the title.
 */
using UnityEngine;

public class GloryScreen : MonoBehaviour 
{
    public AchievementPanel[]   panels;
    public tk2dTextMesh         totalEnemyKills, totalCivilianKills, bulletsFired, bulletsHit, accuracy, distanceTraveled, totalGold, totalExp;
    public AVtk2dButton         backBtn;
    public MenuController       menu;

    void OnEnable()
    {
        // Loops over the achievements, so panels must hold at least that many; spare panels keep
        // what they showed.
        for (int i = 0; i < AchievementChecker.achievements.Length; i++)
        {
            panels[i].SetToAchievement(AchievementChecker.achievements[i]);
        }

        totalEnemyKills.text    = AVMathFunctions.NumberCoder(Settings.totalEnemyKills, " ");
        totalCivilianKills.text = AVMathFunctions.NumberCoder(Settings.totalCivilianKills, " ");
        bulletsFired.text       = AVMathFunctions.NumberCoder(Settings.bulletsFired, " ");
        bulletsHit.text         = AVMathFunctions.NumberCoder(Settings.bulletsHit, " ");
        distanceTraveled.text   = AVMathFunctions.NumberCoder(Settings.distanceTraveled, " ");
        totalGold.text          = AVMathFunctions.NumberCoder(Settings.totalGold, " ");
        totalExp.text           = AVMathFunctions.NumberCoder(Settings.totalExp, " ");

        if (Settings.bulletsFired <= 0)
        {
            accuracy.text = "0%";
        }
        else
        {
            // The int cast truncates: 2 hits from 3 shots gives 66.67, shown as 66%.
            accuracy.text = ((int)((float)Settings.bulletsHit / (float)Settings.bulletsFired * 100)) + "%";
        }
    }

    void Start()
    {
        backBtn.UIItem.OnClick += BackClick;
    }

    void BackClick()
    {
        menu.ToTitle();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackClick();
        }
    }
}
