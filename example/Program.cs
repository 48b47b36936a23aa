/*
 * Drives the game through a scripted session and prints what each screen shows after every step.
 * It builds the scene once into the shared static field, then alternates between invoking the
 * handlers a user would trigger (button clicks, the nickname's end-edit, settings calls) and
 * advancing frames with Run. Click always steps 0.1 s after its handler, and Race reports players
 * out before reading the finish screen. The session covers two fixed-lap races, two battle royale
 * races, the season's last stage and the bonus level. It ends with settings changes, jump paths
 * and the sample components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolScripts;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, runs frames, and gives the input a user, the level
/// and the editor would, printing what each screen shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set once at the start of Main and read by every helper below, so Build must run before any
    /// of them.
    /// </summary>
    static Scene scene;

    public static void Main()
    {
        scene = SceneBuilder.Build();
        // Steps the first five 20 ms frames after activation before the menu is read.
        Run(0.1f);
        var menu = scene.mainMenu;
        Console.WriteLine($"Menu: gold {menu.goldText.text}, name '{menu.nicknameInputField.text}', map popup shown {menu.popupPanel.activeSelf}");
        menu.nicknameInputField.text = "Racer";
        // Assigning text raises no end-edit event, so onEndEdit is invoked by hand as if the user
        // left the field. The next line reads the name back from GameManager.
        menu.nicknameInputField.onEndEdit.Invoke("Racer");
        Console.WriteLine($"Typed a name: saved '{scene.gameManager.GetPlayerName()}'");

        Click(menu.playButton);

        // Fixed lap ranks by finish order, so with Bolt out first the player's rank is 2.
        Race("Race 1, fixed lap: Bolt finishes first", "Bolt", "You");
        Click(scene.finish.tryAgainWithoutVideoButton);
        Race("Race 2, try again: the player wins", "You");
        Click(scene.finish.nextMatchButton);

        scene.settings.ChangeGameMode(true);
        scene.settings.OnePlayerToggle(false);
        Race("Race 3, battle royale: the player outlasts the bots", "Zoom", "Flip", "Dash", "Bolt", "You");
        Click(scene.finish.nextMatchButton);
        Race("Race 4, battle royale: the player is eliminated second", "Zoom", "You");
        Click(scene.finish.returnToMainMenuButton);
        scene.settings.ChangeGameMode(false);
        scene.settings.OnePlayerToggle(false);
        Click(menu.playButton);
        Race("Race 5, fixed lap: the last stage won", "You");
        Click(scene.finish.seasonCompletedButton);
        Console.WriteLine($"Menu: stage {SeasonManager.CurrentStage}, bonus title shown {menu.bonusLevelTitle.activeSelf}");

        // Completing the season unlocked the bonus level in GameManager, so this Play goes to
        // bonus loading instead of a match.
        Click(menu.playButton);
        // Two seconds in half-second slices, so the bar's width and the panel's visibility can be
        // followed over the load.
        for (int i = 0; i < 4; i++)
        {
            Run(0.5f);
            Console.WriteLine($"Bonus loading bar width {scene.bonusLoading.loadingBar.sizeDelta.x:F0} of 400, panel shown {scene.bonusLoading.gameObject.activeSelf}");
        }
        // While the bonus level runs, the human's finish fills the bonus finish panel with
        // GameManager.bonusLevelGold instead of ranking.
        scene.gameManager.PlayerFinished(scene.players[0]);
        Console.WriteLine($"Bonus finished: gold {scene.bonusFinish.goldCount.text}, race again offered {scene.bonusFinish.raceAgainButton.activeSelf}");
        scene.bonusFinish.ExitButtonClicked();
        Run(0.1f);
        Console.WriteLine($"Menu: gold {menu.goldText.text}, bonus title shown {menu.bonusLevelTitle.activeSelf}");

        Settings();
        Paths();
        Samples();
    }

    static void Race(string title, params string[] playersOut)
    {
        // The count comes from the list StartMatch built, read before any finish is reported.
        Console.WriteLine($"{title} ({scene.gameManager.gameMode}, {scene.gameManager.GetActivePlayerCount()} players)");
        // Reports in the given order. AI reports only join GameManager's finished list, and the
        // finish screen and season result come from the human's report, so every call lists "You"
        // last.
        foreach (var name in playersOut)
            scene.gameManager.PlayerFinished(scene.players.First(p => p.playerName == name));
        // 1.5 s is 75 steps of 20 ms before the leaderboard rows are read.
        Run(1.5f);
        // Of the ten rows built, only active ones are printed, and a shown crown is printed in
        // place of the rank text.
        foreach (var row in scene.finish.leaderBoardPanel.leaderBoardItems.Where(r => r.gameObject.activeSelf))
            Console.WriteLine($"  {(row.crownImage.gameObject.activeSelf ? "crown" : row.rankText.text),-5} {row.playerNameText.text}");
        // DefaultIfEmpty makes the line read "none" when no follow-up button is shown.
        var shown = ShownButtons(scene.finish).DefaultIfEmpty("none");
        Console.WriteLine($"  {SeasonManager.Instance.GameFinishState}, stage {SeasonManager.CurrentStage}; button shown: {string.Join(", ", shown)}" +
                          (scene.finish.triangle.gameObject.activeSelf ? $" at x {scene.finish.triangle.position.x:F0}" : ""));
    }

    /// <summary>The names of the finish screen's follow-up buttons that are shown.</summary>
    public static IEnumerable<string> ShownButtons(GameUI.FinishUi finish)
    {
        // The order is fixed, and the names are the GameObject names SceneBuilder gave the
        // buttons.
        return new[] { finish.tryAgainWithoutVideoButton, finish.tryAgainVideoButton, finish.nextMatchButton, finish.seasonCompletedButton }
            .Where(b => b.gameObject.activeSelf).Select(b => b.name);
    }

    public static void Click(UnityEngine.UI.Button button)
    {
        button.onClick.Invoke();
        // Five 20 ms steps let the click's effects run before the caller reads the screens.
        Run(0.1f);
    }

    public static void Run(float seconds)
    {
        // The 0.001 margin keeps float drift in the running sum from adding an extra step. For
        // example, 0.1 s gives five steps and 0.5 s gives 25.
        for (float time = 0; time < seconds - 0.001f; time += 0.02f)
            EngineLoop.Step(0.02f);
    }

    static void Settings()
    {
        var settings = scene.settings;
        settings.ChangeCameraDistance(-14);
        settings.ChangeShadowStatus(true);
        settings.ChangeTheme();
        settings.ChangeOldTheme(true);
        settings.ChangeTheme();
        settings.ChangeBG();
        settings.ChangeBG();
        settings.OnePlayerToggle(true);
        Console.WriteLine($"Settings: {settings.distanceText.text}; shadows {scene.gameManager.lightSource.shadows}; " +
                          $"level colour {scene.themeManager.levelMaterial.color}; background one colour {scene.themeManager.bgPlaneOneColor.activeSelf}; " +
                          $"players {scene.gameManager.activePlayerCount}; {settings.aiLevelText.text}");
    }

    static void Paths()
    {
        // The stand-in has no joints: the rope's parts fall whenever physics is simulated, so the
        // rope is pushed and its path taken before the other paths.
        var ropePart = scene.rope.GetClosestRopePart(new Vector3(-50, 4, 0));
        ropePart.AddForce(Vector3.right);
        ropePart.AddForce(Vector3.right);
        Console.WriteLine($"Rope part {ropePart.name} pushed twice: speed {ropePart.GetComponent<Rigidbody>().velocity.magnitude:F1}");
        ropePart.CalculateJumpPath();
        // JumpPath reads the private list that CalculateJumpPath just filled.
        Print("Rope path", SceneBuilder.JumpPath(ropePart));
        scene.trampoline.CalculatePaths();
        foreach (var path in scene.trampoline.paths)
            Print("Trampoline path", path);
        scene.pole.CalculateJumpPath();
        Print("Pole path", SceneBuilder.JumpPath(scene.pole));
        scene.swing.StartSwing();
        // 0.3 s is 15 steps, so the swing has moved before its position and next stop are read.
        Run(0.3f);
        var stop = scene.swing.GetStopData();
        Console.WriteLine($"Swing: position {scene.swing.GetSwingPosition():F2}, next stop at {stop.stopPosition} in {stop.stopTime:F2} s");
    }

    static void Print(string title, List<Vector3> path)
    {
        // The path needs at least one point, because an empty list throws
        // ArgumentOutOfRangeException on path[0].
        Console.WriteLine($"{title}: {path.Count} points from {path[0]} to {path[path.Count - 1]}");
    }

    static void Samples()
    {
        // A null parent makes a root object outside the built scene's root, so it is active from
        // the moment it is made.
        var cube = SceneBuilder.Child(null, "AnimatedCube");
        var anim = cube.AddComponent<AnimationScript>();
        anim.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        anim.loopType = LoopType.PingPong;
        anim.animations = new List<AnimationData>
        {
            new AnimationData { transform = cube.transform, animationType = AnimationType.Move, destValue = new Vector3(4, 0, 0) },
            new AnimationData { transform = cube.transform, animationType = AnimationType.Rotate, destValue = new Vector3(0, 0, 90) },
        };
        // Three reads 0.5 s apart follow the ping-pong loop over both the move and the rotate
        // entry.
        for (int i = 0; i < 3; i++)
        {
            Run(0.5f);
            Console.WriteLine($"Animated cube: position {cube.transform.localPosition}, rotation {cube.transform.localEulerAngles}");
        }
        var animator = scene.animTest.GetComponentInChildren<Animator>();
        Console.WriteLine($"AnimTest plays '{animator.stateName}' at {animator.normalizedTime}");
        Console.WriteLine($"Route from {scene.route.path[0]} to {scene.route.path[scene.route.path.Count - 1]}");
        Console.WriteLine($"MoPub SDK name '{MoPub.SdkName}'; ads toggler enabled {scene.adsToggler.enabled}");
        Console.WriteLine($"Highlight object at {scene.highlight.transform.position}");
    }
}
