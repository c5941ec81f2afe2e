/*
 * Offers the player a repair kit during a five-second countdown. Use consumes a kit through
 * Game.UseRepairKit and hides the panel, or opens the buy panel when no kits remain. Buying spends
 * Settings.exp, or opens the in-app purchase screen if there is not enough. The countdown pauses
 * while the buy panel is open and hides this panel when it runs out.
 */
using UnityEngine;

public class RepairKitPanel : MonoBehaviour
{
    public Game game;

    public AVtk2dButton useBtn;

    public tk2dTextMesh remainingText, timeText;

    public HUD hud;

    public GameObject buyRepairPanel;

    public AVtk2dButton buyYesBtn;

    private float time = 5;

    private void Start()
    {
        useBtn.UIItem.OnClick += UseClick;
        buyYesBtn.UIItem.OnClick += BuyClick;
    }

    private void BuyClick()
    {
        if (Settings.exp >= Settings.repairKitCost)
        {
            Settings.exp -= Settings.repairKitCost;
            Settings.repairKit += 1;
            remainingText.text = AVLanguageText.GetTranslationWithFormat("remaining", Settings.repairKit);
            game.audioController.PlayClip(AudioController.ClipName.buySound);
        }
        else
        {
            game.menuController.ToIAPS();
        }
    }

    private void UseClick()
    {
        if (Settings.repairKit > 0)
        {
            this.gameObject.SetActive(false);
            game.UseRepairKit();
            hud.ReshowButtons();
        }
        else
        {
            time = 5;
            buyRepairPanel.SetActive(true);
        }
    }

    void OnEnable()
    {
        remainingText.text = AVLanguageText.GetTranslationWithFormat("remaining", Settings.repairKit);
        time = 5;
    }

    private void Update()
    {
        if (!buyRepairPanel.activeSelf)
        {
            time -= Time.deltaTime;

            // Rounds the remaining time up for display: 4.3 seconds shows 5, and 0.2 shows 1.
            timeText.text = string.Empty + ((int)time + 1);

            if (time <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
