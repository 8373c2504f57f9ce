// Does the engine's part: builds the game's scene in code, then runs one frame for each line of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using TMPro;
using static System.FormattableString;

public static class Program
{
    /// <summary>
    /// These are static so Step can set each action's value and pressed flag before a frame.
    /// BuildScene hands the same references to the components that read them.
    /// </summary>
    public static InputActionReference move, jump, interact, secondInteraction, pause, look;
    public static ScriptableRendererFeature greyscale;
    /// <summary>
    /// The sizes match the loops in BuildScene, and the tests index these arrays directly.
    /// </summary>
    public static RelicScritp[] relics = new RelicScritp[5];
    public static MaskScript[] masks = new MaskScript[2];

    public static void Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null && Step(line))
            Console.WriteLine(Status());
    }

    /// <summary>
    /// The Engine.Frame wakes a component only once its object is active, so an object made with
    /// active false gets no Awake until it is activated.
    /// </summary>
    static T Make<T>(string name, bool active = true) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    // Relics and masks stand around the player, 2.5 away and 45 degrees apart, at eye height.
    static T Item<T>(string name, float degrees) where T : Component, new()
    {
        T item = Make<T>(name);
        // This rotates the forward offset (0, 0, 2.5) about y and lifts it 1.6. At 0 degrees the
        // item is at (0, 1.6, 2.5), straight ahead of the start. At 90 degrees it is at (2.5, 1.6,
        // 0).
        item.transform.localPosition = Quaternion.Euler(0, degrees, 0) * new Vector3(0, 0, 2.5f) + new Vector3(0, 1.6f, 0);
        // The collider is a 0.5 cube centred on the item, which is what a view ray must enter. The
        // outline starts disabled.
        item.gameObject.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        item.gameObject.AddComponent<Outline>().enabled = false;
        return item;
    }

    public static void BuildScene()
    {
        CharacterController body = Make<CharacterController>("Player");
        FirstPersonCamera camera = Make<FirstPersonCamera>("Camera");
        camera.gameObject.AddComponent<Camera>();
        // The camera is parented while it still sits at the origin, so the next line puts it 1.6
        // above the body. Because its position goes through the parent's rotation, it turns with
        // the body.
        camera.transform.SetParent(body.transform);
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        camera.playerBody = body.transform;
        // The same new reference goes into both the static field and the camera.
        camera.lookAction = look = new();

        // Unity's loader sets private [SerializeField] fields too.
        RenderFeatureToggler toggler = Make<RenderFeatureToggler>("RenderFeatures");
        greyscale = new ScriptableRendererFeature();
        // The list's one entry pairs the shared greyscale feature, which Status reports, with
        // isEnabled true. If no private instance field has this name, GetField gives null and this
        // line throws.
        typeof(RenderFeatureToggler).GetField("renderFeatures", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(toggler, new List<RenderFeatureToggle> { new RenderFeatureToggle { feature = greyscale, isEnabled = true } });

        PlayerMovement player = body.gameObject.AddComponent<PlayerMovement>();
        player.moveAction = move = new(); player.jumpAction = jump = new(); player.interactAction = interact = new();
        player.secondInteractionAction = secondInteraction = new(); player.pauseAction = pause = new();
        player.maskUIOverlay = Make<Image>("MaskOverlay", false).gameObject;
        player.renderToggler = toggler;

        UIHandler ui = Make<UIHandler>("UI");
        ui.optionsPanel = Make<Image>("OptionsPanel", false).gameObject;
        ui.volumeSlider = Make<Slider>("VolumeSlider");
        ui.mouseSensSlider = Make<Slider>("MouseSensSlider");
        ui.interactionText = Make<TextMeshProUGUI>("InteractionText");
        ui.maskIndicatorImage = Make<Image>("MaskIndicator");
        ui.doorImages.Add(Make<Image>("DoorImage1").gameObject);
        ui.doorImages.Add(Make<Image>("DoorImage2").gameObject);
        ui.fadeImage = Make<Image>("Fade", false);
        // The fade starts fully transparent, so Status prints fade 0.00 until alpha is raised.
        ui.fadeImage.color = new Color(0, 0, 0, 0);
        ui.GameOverScreen = Make<Image>("GameOverScreen", false).gameObject;
        ui.VictroyScreen = Make<Image>("VictoryScreen", false).gameObject;
        ui.mainAudioSource = Make<AudioSource>("Music");

        NPC_Handler npcs = Make<NPC_Handler>("NPCs");
        // Status reads only the first agent.
        npcs.npcs.Add(Make<NavMeshAgent>("NPC1"));
        npcs.npcs.Add(Make<NavMeshAgent>("NPC2"));

        for (int i = 0; i < 5; i++)
        {
            // Relics stand at 0, 45, 90, 135 and 180 degrees, so a 45-degree turn brings the next
            // one into view.
            relics[i] = Item<RelicScritp>("Relic" + (i + 1), 45 * i);
            relics[i].relicName = relics[i].gameObject.name;
            relics[i].interactText = "Pick up " + relics[i].relicName;
        }
        for (int i = 0; i < 2; i++)
        {
            // Masks stand at -90 and -135 degrees, on the opposite side from the relics.
            masks[i] = Item<MaskScript>("Mask" + (i + 1), -90 - 45 * i);
            masks[i].interactText = "Wear " + masks[i].gameObject.name;
            masks[i].maskSprite = new Sprite { name = masks[i].gameObject.name };
        }
        // One frame runs right away at the fixed step, so Awake, OnEnable and Start run before the
        // first Step. FirstPersonCamera.instance, for example, is set in Awake.
        Engine.Frame(0.02f);
    }

    // One line is one frame, or N frames with "wait N"; "menu" ends the game.
    public static bool Step(string line)
    {
        // Empty entries are dropped, so extra spaces do nothing. An empty line runs one frame with
        // every input released.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        bool Has(string word) => Array.IndexOf(words, word) >= 0;
        // Arg reads the word n places after the first occurrence of the keyword. For "look 150
        // -50", Arg("look") gives 150 and Arg("look", 2) gives -50. A missing or non-numeric
        // argument throws.
        float Arg(string word, int n = 1) => float.Parse(words[Array.IndexOf(words, word) + n], CultureInfo.InvariantCulture);

        UIHandler ui = UIHandler.instance;
        // This returns before any frame runs, which also ends Main's loop without printing a
        // status.
        if (Has("menu"))
        {
            ui.LoadMainMenu();
            return false;
        }
        // The slider's setter fires its listeners only when the value changes.
        if (Has("volume")) ui.volumeSlider.value = Arg("volume");
        if (Has("sens")) ui.mouseSensSlider.value = Arg("sens");
        if (Has("caught")) ui.GameLost();

        // Opposite keys cancel. "w d" gives (1, 1), which is left unscaled here, and "a d" gives x
        // 0.
        move.action.value = new Vector2((Has("d") ? 1 : 0) - (Has("a") ? 1 : 0), (Has("w") ? 1 : 0) - (Has("s") ? 1 : 0));
        look.action.value = Has("look") ? new Vector2(Arg("look"), Arg("look", 2)) : new Vector2(0, 0);
        // Pressed flags stay set for every frame of this line, so "jump wait 3" reports a press in
        // all three frames.
        jump.action.pressed = Has("jump");
        interact.action.pressed = Has("e");
        secondInteraction.action.pressed = Has("q");
        pause.action.pressed = Has("esc");
        // The count is truncated to an int. "wait 0" or a negative count runs no frame.
        for (int i = Has("wait") ? (int)Arg("wait") : 1; i > 0; i--)
            Engine.Frame(0.02f);
        return true;
    }

    static string Status()
    {
        PlayerMovement p = PlayerMovement.instance;
        UIHandler ui = UIHandler.instance;
        // A mask shows as on or off only while the player holds one.
        string mask = p.userMask == null ? "none" : p.userMask.gameObject.name + (p.maskOn ? " on" : " off");
        string screen = ui.VictroyScreen.activeSelf ? "victory" : ui.GameOverScreen.activeSelf ? "game over" : "none";
        // The invariant culture keeps decimal points as dots. Positions print with two decimals
        // through Vector3.ToString.
        return Invariant($"pos {p.transform.position} | prompt '{ui.interactionText.text}' | relics {p.relics.Count} | mask {mask} | grey {greyscale.isActive} | doors {ui.doorImages[0].activeSelf} | options {ui.optionsPanel.activeSelf} | cursor {Cursor.lockState} | volume {ui.mainAudioSource.volume:0.00} | sens {FirstPersonCamera.instance.mouseSensitivity} | fade {ui.fadeImage.color.a:0.00} | screen {screen} | npcs stopped {NPC_Handler.instance.npcs[0].isStopped}");
    }
}
