/*
 * Drives the game's menus, finish screens, season progress, bonus level and developer settings end
 * to end, on a scene that SceneBuilder.Build makes afresh for each test instance. Game time moves
 * only through Program.Run, and buttons are pressed through Program.Click or by invoking their
 * events directly; each test then checks the UI and manager state left behind. Several tests set
 * static state such as SeasonManager.CurrentStage and FirebaseController.NewTheme, so the assembly
 * attribute keeps tests from running at the same time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameFlowTests
{
    readonly Scene scene = SceneBuilder.Build();

    /// <summary>
    /// Players are reported in the order given, which is the order the leaderboards are checked
    /// against; First throws if no player has the name. The 1.5 seconds afterwards let the finish
    /// screen play out before anything is asserted.
    /// </summary>
    void PlayersOut(params string[] names)
    {
        foreach (var name in names)
            scene.gameManager.PlayerFinished(scene.players.First(p => p.playerName == name));
        Program.Run(1.5f);
    }

    string ShownButton()
    {
        // SingleOrDefault gives null when no finish button is shown and throws when more than one
        // is, so each check also proves that at most one button is visible.
        return Program.ShownButtons(scene.finish).SingleOrDefault();
    }

    [Fact]
    public void MainMenuShowsSavedNameAndGoldKeepsTypedNameOpensStoreAndStartsTheMatch()
    {
        // Name and gold are set before the first Run, and the gold is then changed to 55 without a
        // Run, which checks that the text follows GoldCount at once.
        scene.gameManager.SavePlayerName("Ann");
        scene.gameManager.GoldCount = 40;
        Program.Run(0.1f);
        var menu = scene.mainMenu;
        Assert.Equal("Ann", menu.nicknameInputField.text);
        Assert.Equal("40", menu.goldText.text);
        Assert.True(menu.progressBarScript.gameObject.activeSelf);
        Assert.False(menu.bonusLevelTitle.activeSelf);
        scene.gameManager.GoldCount = 55;
        Assert.Equal("55", menu.goldText.text);

        // Invoking onEndEdit stands for the player finishing typing; the typed name replaces the
        // saved one.
        menu.nicknameInputField.onEndEdit.Invoke("Bob");
        Assert.Equal("Bob", scene.gameManager.GetPlayerName());

        Program.Click(menu.openStoreButton);
        Assert.True(menu.storePanel.activeSelf);
        Assert.False(menu.mainPanel.activeSelf);
        Assert.False(scene.mainCamera.enabled);
        Program.Click(menu.closeStoreButton);
        Assert.False(menu.storePanel.activeSelf);
        Assert.True(scene.mainCamera.enabled);

        // The popup is up after the store closes; hiding it by hand and calling Show(true) checks
        // that showing the menu does not bring it back.
        Assert.True(menu.popupPanel.activeSelf);
        menu.popupPanel.SetActive(false);
        menu.Show(true);
        Assert.False(menu.popupPanel.activeSelf);

        Program.Click(menu.playButton);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(5, scene.gameManager.GetActivePlayerCount());
    }

    [Fact]
    public void LeaderboardListsPlayersOutInFixedLapAndBattleRoyaleOrder()
    {
        scene.gameManager.SavePlayerName("Ann");
        Program.Run(0.1f);
        Program.Click(scene.mainMenu.playButton);
        // "You" is the local player, whose row shows the saved name "Ann"; in the default mode the
        // first player out takes row 0 and players still racing show "?".
        PlayersOut("Bolt", "You");
        var rows = scene.finish.leaderBoardPanel.leaderBoardItems;
        Assert.Equal(new[] { "Bolt", "Ann", "?", "?", "?" }, rows.Take(5).Select(r => r.playerNameText.text));
        Assert.All(rows.Skip(5), r => Assert.False(r.gameObject.activeSelf));
        Assert.True(rows[0].crownImage.gameObject.activeSelf);
        Assert.False(rows[0].rankText.gameObject.activeSelf);
        // Only the local player's row gets the firstPlayer colours, while row 0 (Bolt) keeps the
        // default name colour and shows a crown in place of its rank.
        Assert.Equal("2.", rows[1].rankText.text);
        Assert.Equal(rows[1].firstPlayerNameColor, rows[1].playerNameText.color);
        Assert.Equal(rows[1].firstPlayerBgColor, rows[1].GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(rows[0].defaultNameColor, rows[0].playerNameText.color);
        // 45 + padding 10 + 4 spacings of 5 + 5 rows of 50.
        Assert.Equal(325, ((RectTransform)scene.finish.leaderBoardPanel.leaderBoard).sizeDelta.y);

        Program.Click(scene.finish.returnToMainMenuButton);
        // In battle royale the first player out takes the last row, so Zoom is 5th and Ann 4th,
        // and every row, row 0 included, shows a numbered rank.
        scene.settings.ChangeGameMode(true);
        Program.Click(scene.mainMenu.playButton);
        PlayersOut("Zoom", "You");
        Assert.Equal(new[] { "?", "?", "?", "Ann", "Zoom" }, rows.Take(5).Select(r => r.playerNameText.text));
        Assert.Equal(new[] { "1.", "2.", "3.", "4.", "5." }, rows.Take(5).Select(r => r.rankText.text));

        // The last one left wins the battle royale.
        Program.Click(scene.finish.returnToMainMenuButton);
        Program.Click(scene.mainMenu.playButton);
        // With all five out in this order Ann is last, takes row 0 and the race counts as a win.
        PlayersOut("Zoom", "Flip", "Dash", "Bolt", "You");
        Assert.Equal("Ann", rows[0].playerNameText.text);
        Assert.Equal(GameFinishState.LevelCompleted, SeasonManager.Instance.GameFinishState);
    }

    [Fact]
    public void FinishShowsTheButtonForTheFinishStateAtTheBarsEnd()
    {
        Program.Run(0.1f);
        Program.Click(scene.mainMenu.playButton);
        // Bolt finishing ahead of the local player is a loss, which offers TryAgain, and the
        // triangle sits at the bar's current end.
        PlayersOut("Bolt", "You");
        Assert.Equal("TryAgain", ShownButton());
        Assert.Equal(scene.finish.progressBarScript.GetCurrentBarPosition().x, scene.finish.triangle.position.x);

        // Retrying without a video clears the finished list, and a lone finish by the local player
        // then wins.
        Program.Click(scene.finish.tryAgainWithoutVideoButton);
        Assert.Empty(scene.gameManager.GetFinishedPlayers());
        PlayersOut("You");
        Assert.Equal(GameFinishState.LevelCompleted, SeasonManager.Instance.GameFinishState);
        Assert.Equal("NextMatch", ShownButton());
        Assert.Equal(scene.finish.progressBarScript.GetCurrentBarPosition().x, scene.finish.triangle.position.x);

        // A loss straight after the NextMatch win shows no finish button and hides the triangle.
        Program.Click(scene.finish.nextMatchButton);
        PlayersOut("Bolt", "You");
        Assert.Null(ShownButton());
        Assert.False(scene.finish.triangle.gameObject.activeSelf);

        Program.Click(scene.finish.returnToMainMenuButton);
        Assert.True(scene.mainMenu.gameObject.activeSelf);
        // With a rewarded ad ready, the same loss offers the video retry.
        scene.adManager.rewardedReady = true;
        Program.Click(scene.mainMenu.playButton);
        PlayersOut("Bolt", "You");
        Assert.Equal("TryAgainVideo", ShownButton());

        Program.Click(scene.finish.tryAgainVideoButton);
        // Stage 2 makes the next win finish the season; returning to the menu resets the stage to
        // 0 and swaps the progress bar for the bonus level title.
        SeasonManager.CurrentStage = 2;
        PlayersOut("You");
        Assert.Equal("SeasonCompleted", ShownButton());
        Program.Click(scene.finish.returnToMainMenuButton);
        Assert.Equal(0, SeasonManager.CurrentStage);
        Assert.True(scene.mainMenu.bonusLevelTitle.activeSelf);
        Assert.False(scene.mainMenu.progressBarScript.gameObject.activeSelf);
    }

    [Fact]
    public void SeasonAdvancesOnWinsAndTheBarAnimatesToTheStage()
    {
        var season = scene.seasonManager;
        Program.Run(0.1f);
        // RaceFinished takes the local player's place: 2 fails and leaves the stage at 0, while 1
        // wins and moves it to 1.
        season.RaceFinished(2);
        Assert.Equal(GameFinishState.Failed, season.GameFinishState);
        Assert.Equal(0, SeasonManager.CurrentStage);
        season.RaceFinished(1);
        Assert.Equal(GameFinishState.LevelCompleted, season.GameFinishState);
        Assert.Equal(1, SeasonManager.CurrentStage);

        var bar = scene.finish.progressBarScript;
        // The bar fills over about one second: partly filled at 0.5 s and done by 1.1 s at 100
        // wide for stage 1, with the bar's end 100 right of its transform.
        scene.finish.Show(true);
        Program.Run(0.5f);
        Assert.True(bar.FillAnimRunning);
        Assert.InRange(bar.fillBar.sizeDelta.x, 1, 99);
        Program.Run(0.6f);
        Assert.False(bar.FillAnimRunning);
        Assert.Equal(100, bar.fillBar.sizeDelta.x, 3);
        Assert.Equal(bar.transform.position.x + 100, bar.GetCurrentBarPosition().x, 3);

        // Starting from stage 1, the first of these wins reaches stage 2 and the second completes
        // the season, so a season takes three wins.
        season.RaceFinished(1);
        season.RaceFinished(1);
        Assert.Equal(GameFinishState.SeasonCompleted, season.GameFinishState);
        season.CompleteSeason();
        Assert.Equal(0, SeasonManager.CurrentStage);
    }

    [Fact]
    public void BonusLevelLoadsOverTwoSecondsThenPaysItsGold()
    {
        // Stage 2 plus one win opens the season-completed button, after which Play on the menu
        // starts the bonus level.
        SeasonManager.CurrentStage = 2;
        Program.Run(0.1f);
        Program.Click(scene.mainMenu.playButton);
        PlayersOut("You");
        Program.Click(scene.finish.seasonCompletedButton);

        var loading = scene.bonusLoading;
        var levelTextPosition = loading.levelText.position;
        scene.mainMenu.playButton.onClick.Invoke();
        // Halfway through the two-second load the bar is about 200 wide, the first letter is at
        // full scale and the fifth is still at zero.
        Program.Run(1f);
        Assert.InRange(loading.loadingBar.sizeDelta.x, 195, 205);
        Assert.Equal(1, loading.bonusLetters[0].localScale.x, 3);
        Assert.Equal(0, loading.bonusLetters[4].localScale.x, 3);
        // At 1.9 s the loading screen is still up and the level text is back at its starting
        // height; by 2.1 s the screen has closed.
        Program.Run(0.9f);
        Assert.True(loading.gameObject.activeSelf);
        Assert.Equal(levelTextPosition.y, loading.levelText.position.y, 3);
        Program.Run(0.2f);
        Assert.False(loading.gameObject.activeSelf);

        // Finishing the bonus pays 100 gold; Race Again is hidden after the first finish, does
        // nothing while no rewarded ad is ready, closes the screen once one is, and shows after
        // the second finish.
        scene.gameManager.PlayerFinished(scene.players[0]);
        Assert.Equal("100", scene.bonusFinish.goldCount.text);
        Assert.False(scene.bonusFinish.raceAgainButton.activeSelf);
        scene.bonusFinish.RaceAgainButtonClicked();
        Assert.True(scene.bonusFinish.gameObject.activeSelf);
        scene.adManager.rewardedReady = true;
        scene.bonusFinish.RaceAgainButtonClicked();
        Assert.False(scene.bonusFinish.gameObject.activeSelf);
        scene.gameManager.PlayerFinished(scene.players[0]);
        Assert.True(scene.bonusFinish.raceAgainButton.activeSelf);

        // Leaving the bonus level banks the 100 gold on the menu and clears the bonus title.
        scene.bonusFinish.ExitButtonClicked();
        Assert.Equal("100", scene.mainMenu.goldText.text);
        Assert.False(scene.mainMenu.bonusLevelTitle.activeSelf);
    }

    [Fact]
    public void DeveloperSettingsChangeWhatTheyName()
    {
        Program.Run(0.1f);
        var settings = scene.settings;
        Assert.Equal("AI Level: 1", settings.aiLevelText.text);
        settings.ChangeCameraDistance(-14);
        Assert.Equal("Camera distance: -14", settings.distanceText.text);
        Program.Run(0.02f);
        // After one 0.02 s step the camera sits 14 units behind the first player on z.
        Assert.Equal(scene.players[0].transform.position.z - 14, scene.mainCamera.transform.position.z, 3);
        settings.ChangeShadowStatus(true);
        Assert.Equal(LightShadows.Soft, scene.gameManager.lightSource.shadows);

        // The first ChangeTheme picks newThemeColors[1]; with old themes on, two more changes land
        // on themeColors[0].
        settings.ChangeTheme();
        Assert.Equal(scene.themeManager.newThemeColors[1], scene.themeManager.levelMaterial.color);
        settings.ChangeOldTheme(true);
        settings.ChangeTheme();
        settings.ChangeTheme();
        Assert.Equal(scene.themeManager.themeColors[0], scene.themeManager.levelMaterial.color);
        // With NewTheme set, each ChangeBG shows exactly one of the three planes in turn: tile
        // texture, one colour, gradient, then tile texture again on the fourth call (i = 3, 3 % 3
        // = 0).
        FirebaseController.NewTheme = true;

        var planes = new[] { scene.themeManager.bgPlaneTileTexture, scene.themeManager.bgPlaneOneColor, scene.themeManager.bgPlaneGradinet };
        for (int i = 0; i < 4; i++)
        {
            settings.ChangeBG();
            Assert.Equal(new[] { i % 3 == 0, i % 3 == 1, i % 3 == 2 }, planes.Select(p => p.activeSelf));
        }

        // Turning one-player mode off restores 5 players in the default mode, but
        // FirebaseController.BattleRoyalePlayerCount once battle royale is chosen.
        settings.OnePlayerToggle(true);
        Assert.Equal(1, scene.gameManager.activePlayerCount);
        settings.OnePlayerToggle(false);
        Assert.Equal(5, scene.gameManager.activePlayerCount);
        settings.ChangeGameMode(true);
        Assert.Equal(GameManager.GameMode.battleRoyale, scene.gameManager.defaultGameMode);
        settings.OnePlayerToggle(false);
        Assert.Equal(FirebaseController.BattleRoyalePlayerCount, scene.gameManager.activePlayerCount);
    }
}
