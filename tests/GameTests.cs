/*
 * xUnit tests drive the scene through Program.Step as a player would, then assert on the static
 * instances. The constructor unloads the previous scene, seeds volume and sensitivity, and builds
 * a fresh scene. As a result, every test starts at the origin, facing the first relic. Parallel
 * runs are off because the engine lists, the input references and the prefs are all static.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static PlayerMovement Player => PlayerMovement.instance;
    static UIHandler UI => UIHandler.instance;
    static Vector3 Forward(Component c) => c.transform.TransformDirection(new Vector3(0, 0, 1));

    public GameTests()
    {
        // The component and coroutine lists are cleared here, so objects from an earlier test get
        // no more frames.
        SceneManager.LoadScene(0);
        // These are set before BuildScene, whose first frame wakes the new components.
        PlayerPrefs.SetFloat("volume", 0.3f);
        PlayerPrefs.SetFloat("mouseSensitivity", 30f);
        Program.BuildScene();
    }

    static void Run(string line) => Program.Step(line);

    [Fact]
    public void WalkFollowsFacingDiagonalNoFasterOnTheFloor()
    {
        // At the seeded sensitivity 30, 150 × 30 × 0.02 s is a 90-degree turn, so forward becomes
        // +x.
        Run("look 150 0");
        Run("w");
        Vector3 step = Player.transform.position;
        // A step of 0.06 in one 0.02 s frame is a walking speed of 3 per second.
        Assert.Equal(0.06f, step.x, 3);
        Assert.Equal(0f, step.z, 3);
        Run("w d");
        // The diagonal step is expected to have the same 0.06 length as a straight one.
        Assert.Equal(0.06f, (Player.transform.position - step).magnitude, 3);
        Assert.Equal(0f, Player.transform.position.y);
    }

    [Fact]
    public void JumpRisesAboutJumpHeightAndLands()
    {
        Run("jump");
        // Twenty-eight frames after the press is 0.56 s.
        Run("wait 27");
        Assert.InRange(Player.transform.position.y, 1.45f, 1.6f);
        Run("wait 40");
        Assert.Equal(0f, Player.transform.position.y);
    }

    [Fact]
    public void LookTurnsAndPitchesClampedNotWhileOptionsOpen()
    {
        Run("look 150 -50");
        Assert.Equal(1f, Forward(Player).x, 3);
        Assert.Equal(-0.5f, Forward(FirstPersonCamera.instance).y, 3);
        // This would pitch far past vertical, but the ±90 clamp keeps the view straight down.
        Run("look 0 -1000");
        Assert.Equal(-1f, Forward(FirstPersonCamera.instance).y, 3);
        // With options open, a further 90-degree look is expected to leave the facing at +x.
        Run("esc");
        Run("look 150 0");
        Assert.Equal(1f, Forward(Player).x, 3);
    }

    [Fact]
    public void AimHighlightsOnlyInteractablesInRange()
    {
        // The first relic is 2.5 straight ahead, and after the scene's first frame it is expected
        // to be highlighted.
        Outline first = Program.relics[0].GetComponent<Outline>();
        Assert.True(first.enabled);
        Assert.Equal("Pick up Relic1", UI.interactionText.text);
        // Fifteen frames back at 0.06 each is 0.9, which leaves the relic 3.4 away and is expected
        // to be out of reach.
        Run("s wait 15");
        Assert.False(first.enabled);
        Assert.Equal("", UI.interactionText.text);
        Run("w wait 15");
        // 75 × 30 × 0.02 s is 45 degrees, which turns the view toward the second relic.
        Run("look 75 0");
        Assert.False(first.enabled);
        Assert.Equal("Pick up Relic2", UI.interactionText.text);
        // The empty line runs one frame, after which the prompt is expected to clear.
        Program.relics[1].canInteract = false;
        Run("");
        Assert.Equal("", UI.interactionText.text);
    }

    [Fact]
    public void FifthRelicWinsStopsInputAndFades()
    {
        Run("e");
        Assert.Single(Player.relics);
        Assert.False(Program.relics[0].gameObject.activeSelf);
        // Each 45-degree turn faces the next relic along the 45 × i ring.
        for (int i = 1; i < 5; i++)
        {
            Run("look 75 0");
            Run("e");
        }
        Assert.True(NPC_Handler.instance.npcs[1].isStopped);
        // After the fifth relic, esc is expected to open nothing and w to move nothing.
        Run("esc w");
        Assert.False(UI.optionsPanel.activeSelf);
        Assert.Equal(0f, Player.transform.position.z);
        // About half the fade is expected after 48 more frames, and all of it by 108.
        Run("wait 48");
        Assert.InRange(UI.fadeImage.color.a, 0.45f, 0.55f);
        Run("wait 60");
        Assert.Equal(1f, UI.fadeImage.color.a);
        Assert.True(UI.VictroyScreen.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void MaskWornToggledAndSwapped()
    {
        // Pressing q with no mask held is expected to leave maskOn false.
        Run("q");
        Assert.False(Player.maskOn);
        // A turn of -90 degrees faces the first mask.
        Run("look -150 0");
        Run("e");
        Assert.True(Player.maskUIOverlay.activeSelf);
        Assert.True(Program.greyscale.isActive);
        Assert.False(UI.doorImages[1].activeSelf);
        Assert.Same(Program.masks[0].maskSprite, UI.maskIndicatorImage.sprite);
        Run("q");
        Assert.False(Program.greyscale.isActive);
        Assert.True(UI.doorImages[1].activeSelf);
        Run("q");
        Assert.True(Player.maskOn);
        // A further -45 degrees, -135 in all, faces the second mask.
        Run("look -75 0");
        Run("e");
        MaskScript dropped = Program.masks[0];
        Assert.True(dropped.gameObject.activeSelf);
        Assert.Null(dropped.transform.parent);
        Assert.True(dropped.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Same(Program.masks[1].maskSprite, UI.maskIndicatorImage.sprite);
        Player.DropCurrentMask();
        Assert.True(UI.doorImages[1].activeSelf);
    }

    [Fact]
    public void OptionsToggleAndSavedSlidersComeBack()
    {
        Run("esc");
        Assert.True(UI.optionsPanel.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("volume 0.5 sens 15");
        Assert.Equal(0.7f, UI.mainAudioSource.volume, 3);
        Run("esc volume 0");
        Assert.False(UI.optionsPanel.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(0f, UI.mainAudioSource.volume);

        // A rebuild in the same run is expected to show the last slider values, not the values the
        // constructor seeded.
        SceneManager.LoadScene(0);
        Program.BuildScene();
        Assert.Equal(0f, UI.mainAudioSource.volume);
        Assert.Equal(15f, FirstPersonCamera.instance.mouseSensitivity);
    }

    [Fact]
    public void GameLostFadesToGameOver()
    {
        Run("caught");
        // 110 frames is 2.2 s of fade.
        Run("wait 110");
        Assert.Equal(1f, UI.fadeImage.color.a);
        Assert.True(UI.GameOverScreen.activeSelf);
        Assert.False(UI.VictroyScreen.activeSelf);
    }

    [Fact]
    public void MenuButtonLoadsSceneZero()
    {
        StringWriter log = new StringWriter();
        // Output is captured so the "Loading scene" line from LoadScene can be checked.
        Console.SetOut(log);
        Assert.False(Program.Step("menu"));
        Assert.Contains("Loading scene 0", log.ToString());
    }
}
