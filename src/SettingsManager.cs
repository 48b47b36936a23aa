/*
 * Holds settings toggles as public flags and applies some of them at once: camera distance,
 * shadows, game mode, theme, background and player count go to CameraFollower, GameManager,
 * FirebaseController and ThemeManager. The static instance is set in Awake, so the last one
 * awakened is the one reached through it.
 */
using GameUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public bool useCustomMap = false;
    public TextMeshProUGUI distanceText;
    public bool useCustomTheme = false;
    public bool useProps = false;
    public bool useCustomBG = false;
    public bool showEliminatePlayer = false;
    public bool showShadow = false;
    public bool showIndicator = false;
    public TextMeshProUGUI aiLevelText;
    int bgIndex = 0;
    public bool isOnePlayer = false;

    private void OnEnable()
    {
        // Reads the current AI level again each time the object is enabled.
        aiLevelText.text = "AI Level: " + AILevels.Instance().CurrentAILevel.ToString();
    }

    private void Awake()
    {
        instance = this;
    }

    public void ChangeCustomMapStatus(bool isOn)
    {
        this.useCustomMap = isOn;
    }

    public void ChangeCameraDistance(float value)
    {
        distanceText.text = "Camera distance: " + value;
        Camera.main.gameObject.GetComponent<CameraFollower>().ChangeZDistance(value);
    }

    public void ChangeCustomThemeStatus(bool isOn)
    {
        this.useCustomTheme = isOn;
    }
    
    public void ChangeCustomBGStatus(bool isOn)
    {
        this.useCustomBG = isOn;
    }

    public void ChangeUsePropsStatus(bool isOn)
    {
        this.useProps = isOn;
    }

    public void ChangeEliminatePlayerStatus(bool isOn)
    {
        this.showEliminatePlayer = isOn;
    }

    public void ChangeShadowStatus(bool isOn)
    {
        this.showShadow = isOn;
        GameManager.Instance.lightSource.shadows = isOn ? LightShadows.Soft : LightShadows.None;
    }

    public void ChangeGameMode(bool isOn)
    {
        if (isOn)
        {
            GameManager.Instance.gameMode = GameManager.GameMode.battleRoyale;
            // The default mode follows the toggle together with the current one.
            GameManager.Instance.defaultGameMode = GameManager.Instance.gameMode;
        }
        else
        {
            GameManager.Instance.gameMode = GameManager.GameMode.fixedLap;
            GameManager.Instance.defaultGameMode = GameManager.Instance.gameMode;
        }
    }

    public void ChangeOldTheme(bool isOn)
    {
        // The toggle is inverted: on selects the old theme by clearing NewTheme.
        FirebaseController.NewTheme = !isOn;
    }

    public void ChangeIndicatorStatus(bool isOn)
    {
        this.showIndicator = isOn;
    }

    /// <summary>
    /// Chooses ThemeManager's new or old theme change by the NewTheme flag that ChangeOldTheme
    /// sets.
    /// </summary>
    public void ChangeTheme()
    {
        if (FirebaseController.NewTheme)
            ThemeManager.instance.ChangeNewTheme();
        else
            ThemeManager.instance.ChangeTheme();
    }

    public void ChangeBG()
    {
        //bgplane texture
        int changerIndex = this.bgIndex % 3;
        // bgIndex counts calls, so backgrounds cycle tile, one color, gradient and back to tile:
        // the fourth call has bgIndex 3, and 3 % 3 is 0.
        if (changerIndex == 0)
        {
            ThemeManager.instance.bgPlaneTileTexture.SetActive(true);
            ThemeManager.instance.bgPlaneOneColor.SetActive(false);
            ThemeManager.instance.bgPlaneGradinet.SetActive(false);
        }
        else if (changerIndex == 1)
        {
            ThemeManager.instance.bgPlaneTileTexture.SetActive(false);
            ThemeManager.instance.bgPlaneOneColor.SetActive(true);
            ThemeManager.instance.bgPlaneGradinet.SetActive(false);
        }
        else if (changerIndex == 2)
        {
            ThemeManager.instance.bgPlaneTileTexture.SetActive(false);
            ThemeManager.instance.bgPlaneOneColor.SetActive(false);
            ThemeManager.instance.bgPlaneGradinet.SetActive(true);
        }

        bgIndex++;
    }

    public void OnePlayerToggle(bool isOn)
    {
        isOnePlayer = isOn;
        // Off restores the count by mode, 5 for fixed laps and otherwise FirebaseController's
        // battle royale count; ChangeGameMode does not recount.
        if (isOn)
        {
            GameManager.Instance.activePlayerCount = 1;
        }
        else
        {
            if (GameManager.Instance.gameMode == GameManager.GameMode.fixedLap)
            {
                GameManager.Instance.activePlayerCount = 5;
            
            }else
                GameManager.Instance.activePlayerCount = FirebaseController.BattleRoyalePlayerCount;
        }
    }
}
