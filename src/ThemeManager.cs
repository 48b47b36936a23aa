/*
 * Steps the level material's colour through one of two lists, each with its own index, so cycling
 * one list leaves the other's place unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's look: its background planes and the theme colours of the level material.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    public static ThemeManager instance;

    public GameObject bgPlaneTileTexture;
    public GameObject bgPlaneOneColor;
    public GameObject bgPlaneGradinet;
    public Material levelMaterial;
    public List<Color> themeColors = new List<Color>();
    public List<Color> newThemeColors = new List<Color>();
    private int themeIndex;
    private int newThemeIndex;

    void Awake()
    {
        instance = this;
    }

    public void ChangeTheme()
    {
        themeIndex = NextColor(themeColors, themeIndex);
    }

    public void ChangeNewTheme()
    {
        newThemeIndex = NextColor(newThemeColors, newThemeIndex);
    }

    private int NextColor(List<Color> colors, int index)
    {
        // Wraps to the start: with 3 colours, index 2 goes to 0; the first call shows index 1, and
        // an empty list throws here.
        index = (index + 1) % colors.Count;
        levelMaterial.color = colors[index];
        return index;
    }
}
