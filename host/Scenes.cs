// The host's builders of the game's scenes: every object and field the scripts find or read, wired
// as they expect, with blank art (sprites with a size only, 0.2 s audio clips).
using System.Collections.Generic;
using System.Reflection;
using SmartLocalization.Editor;
using Spine.Unity;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Physics layers for the colliders built below; mask turns each into a one-bit LayerMask for
    /// the controllers, and Host.look raycasts on the same numbers, so a change here moves both.
    /// </summary>
    public const int WALL_LAYER = 8;
    public const int DANGER_LAYER = 9;
    public const int ITEM_LAYER = 10;
    public const int FINISH_LAYER = 11;
    public const int ACTOR_LAYER = 12;

    /// <summary>
    /// Build indices follow the order of registration.
    /// </summary>
    public static void register()
    {
        // Host.start loads MainScene by name straight after this call, so that name must stay
        // registered.
        Engine.addScene("MainScene", buildMainScene);
        // Both maze scenes share one builder; the flag swaps in the tutorial's controller types
        // and adds its hints.
        Engine.addScene("GameScene", () => buildMazeScene(false));
        Engine.addScene("TutorialScene", () => buildMazeScene(true));
        Engine.addScene("DeadScene", buildDeadScene);
        Engine.addScene("WinScene", buildWinScene);
        Engine.addScene("SettingsScene", buildSettingsScene);
        Engine.addScene("ProtoScene", buildProtoScene);
    }

    static void buildMainScene()
    {
        camera();
        // Made before the canvas script so the same Button can also be handed to
        // PlayServicesManager below.
        Button leaderboard = button("LeaderboardButton");
        text("PlayButtonText", "").gameObject.AddComponent<LocalizedText>().localizedKey = "Pigeon.Play";
        // wire throws if a name is not a public field of MainSceneUIControllerScript; the sound
        // sprites carry names because look prints a button image's sprite by its name.
        wire(make("Canvas").AddComponent<MainSceneUIControllerScript>(), "background", renderer(make("Background")),
            "soundOn", new Sprite { name = "soundOn" }, "soundOff", new Sprite { name = "soundOff" }, "muteButton", button("MuteButton"),
            "sprites", sprites(3), "buttonsAudioSource", audio("ButtonsAudio"));
        make("PlayServicesManager").AddComponent<PlayServicesManager>().leaderboardButton = leaderboard;
        make("FyberManager").AddComponent<FyberManager>();
        make("FlurryManager").AddComponent<FlurryManager>();
    }

    static void buildSettingsScene()
    {
        camera();
        wire(make("Canvas").AddComponent<SettingsSceneUIControlScript>(), "muteButton", button("MuteButton"),
            "background", renderer(make("Background")), "sprites", sprites(3), "soundOn", new Sprite { name = "soundOn" },
            "soundOff", new Sprite { name = "soundOff" }, "buttonsAudioSource", audio("ButtonsAudio"));
    }

    static void buildDeadScene()
    {
        camera();
        // Made first because the canvas script, the AdsVideoManager and the continue text all use
        // this one object; its Button and the bar's Image are added only at the end.
        GameObject continueButton = make("ContinueButton");
        GameObject progressBar = make("ProgressBar");
        wire(make("Canvas").AddComponent<CanvasDeadScreenScript>(), "scoreText", text("ScoreText", ""),
            "bestScoreText", text("BestScoreText", ""), "background", renderer(make("Background")), "sprites", sprites(3),
            "buttonsAudioSource", audio("ButtonsAudio"), "continueButton", continueButton,
            "rateButton", button("RateButton").gameObject, "shareButton", button("ShareButton").gameObject,
            "progressBar", progressBar, "continueText", text("ContinueText", "", continueButton));
        // The canvas script holds these two as GameObjects, while the AdsVideoManager gets their
        // Button and Image components.
        wire(continueButton.AddComponent<AdsVideoManager>(), "continueButton", continueButton.AddComponent<Button>(),
            "progressBar", progressBar.AddComponent<Image>());
    }

    static void buildWinScene()
    {
        camera();
        Text score = text("ScoreText", "");
        score.fontSize = 40;
        score.alignment = TextAnchor.MiddleCenter;
        score.gameObject.AddComponent<LetterSpacing>().spacing = 20;
        GameObject rateUsPanel = make("RateUsPanel");
        text("RateUsText", "Rate us?", rateUsPanel);
        // Deactivated after its text is made under it, so the panel and its text both start
        // hidden.
        rateUsPanel.SetActive(false);
        wire(make("Canvas").AddComponent<CanvasWinScreenScript>(), "scoreText", score,
            "buttonsAudioSource", audio("ButtonsAudio"), "rateUsPanel", rateUsPanel);
    }

    /// <summary>
    /// An object per slider of Proto, named as its field, with an input field under it; the theme
    /// slider has a text for the theme's name instead.
    /// </summary>
    static void buildProtoScene()
    {
        camera();
        Proto proto = make("Proto").AddComponent<Proto>();
        // GetFields returns Proto's public fields and each one gets a new Slider, so every public
        // field must accept a Slider or SetValue throws.
        foreach (FieldInfo field in typeof(Proto).GetFields())
        {
            // Host's slide command finds this object by the field's name and reads its Slider; the
            // type command looks for an InputField among its children.
            GameObject slider = make(field.Name);
            field.SetValue(proto, slider.AddComponent<Slider>());
            if (field.Name == "themeSlider")
            {
                // With no input field here, a type command aimed at themeSlider reports that
                // nothing has one.
                text("ThemeName", "", slider);
            }
            else
            {
                make("InputField", slider).AddComponent<InputField>();
            }
        }
    }

    /// <summary>
    /// GameScene, or TutorialScene with the tutorial's controllers and hints. The game controller
    /// comes first, so its Start lays out the maze before the others start.
    /// </summary>
    static void buildMazeScene(bool tutorial)
    {
        GameObject mainCamera = camera();
        // The types are picked by the flag and held as Component, so their fields are filled
        // through wire by name.
        Component game = make("GameController").AddComponent(tutorial ? typeof(TutorialGameController) : typeof(GameController));
        Component touch = make("TouchController").AddComponent(tutorial ? typeof(TutorialTouchController) : typeof(TouchController));
        Component maze = make("MazeController").AddComponent(tutorial ? typeof(TutorialMazeController) : typeof(MazeController));
        MazeGenerator generator = make("MazeGenerator").AddComponent<MazeGenerator>();

        // Walls, items and hints are prefabs with square box colliders of the given side; the hint
        // sits on the default layer 0.
        GameObject wall = prefab("wallPrefab", WALL_LAYER, 0.5f);
        renderer(wall);
        GameObject item = prefab("itemPrefab", ITEM_LAYER, 0.5f);
        // The item shows through a child skeleton whose single animation, named animation, lasts
        // one second.
        GameObject itemSkeleton = make("Skeleton", item);
        itemSkeleton.AddComponent<MeshRenderer>();
        itemSkeleton.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeleton(1, "animation");
        GameObject hint = prefab("hintPrefab", 0, 0.4f);

        // The danger hangs under a Dangers parent; its controller receives these children by field
        // name.
        GameObject danger = make("Danger", make("Dangers"));
        Component dangerController = danger.AddComponent(tutorial ? typeof(TutorialDangerController) : typeof(DangerController));
        GameObject idle = make("idle", danger);
        idle.AddComponent<MeshRenderer>();
        idle.AddComponent<SkeletonAnimation>();
        GameObject dangerWave = make("dangerWave", danger);
        GameObject waveObj = make("waveObj", dangerWave);
        waveObj.AddComponent<MeshRenderer>();
        waveObj.AddComponent<SkeletonAnimation>();
        GameObject asphaltObj = make("asphaltObj", danger);
        asphaltObj.AddComponent<MeshRenderer>();
        GameObject hole = make("hole", danger);
        renderer(hole);
        GameObject dangerCollider = make("dangerCollider", danger);
        // Only this child carries the hazard's collider, on DANGER_LAYER, which look draws as ~.
        box(dangerCollider, 0.5f, DANGER_LAYER);
        string[] dangerAnimations = { "idle_1", "idle_2", "idle_3", "idle_4", "Fill_1" };
        // Two separate skeleton assets, each holding the same five one-second animations.
        wire(dangerController, "animations", new List<SkeletonDataAsset> { skeleton(1, dangerAnimations), skeleton(1, dangerAnimations) },
            "waveObj", waveObj, "asphaltObj", asphaltObj, "hole", hole, "dangerWave", dangerWave, "idle", idle, "dangerCollider", dangerCollider);

        GameObject mailbox = make("Mailbox");
        // The collider on FINISH_LAYER is what look shows as M and what the finishLayer mask wired
        // below matches.
        box(mailbox, 0.5f, FINISH_LAYER);
        renderer(make("Sprite", mailbox));

        GameObject actor = make("Actor");
        // The actor's 0.4 box is smaller than the 0.5 boxes of walls, items and the hazard; its
        // trigger handler tells what it touched by that object's layer.
        box(actor, 0.4f, ACTOR_LAYER);
        actor.AddComponent(tutorial ? typeof(TutorialActorController) : typeof(ActorController));
        if (tutorial)
        {
            // Both hints start inactive under the actor; the hint controller gets them by field,
            // and look prints their animation names.
            GameObject mainHint = make("MainHint", actor);
            mainHint.AddComponent<SkeletonAnimation>();
            mainHint.SetActive(false);
            GameObject doubleTapHint = make("DoubleTapHint", actor);
            doubleTapHint.AddComponent<SkeletonAnimation>();
            doubleTapHint.SetActive(false);
            wire(actor.AddComponent<TutorialHintController>(), "mainHintObject", mainHint, "doubleTapHintObject", doubleTapHint);
        }

        // Placed at y 4 with a 5.6 by 1 sprite; the same object goes to the game, maze and camera
        // controllers.
        SpriteRenderer waterBar = renderer(make("WaterBar", null, 0, 4), 5.6f, 1f);
        GameObject countdown = make("Countdown");
        countdown.AddComponent<MeshRenderer>();
        // Its single animation lasts as long as the chosen game controller's GAME_START_DELAY.
        countdown.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeleton(tutorial ? TutorialGameController.GAME_START_DELAY : GameController.GAME_START_DELAY, "animation");
        // The layer fields get masks of the same layer numbers the colliders above sit on, which
        // the actor's trigger needs to recognise what it hits; optScene names the registered
        // ProtoScene.
        wire(game, "actor", actor, "itemPrefab", item, "waterBar", waterBar, "tubes", renderer(make("Tubes")),
            "background", renderer(make("Background")), "sprites", sprites(3), "dangerLayer", mask(DANGER_LAYER),
            "itemLayer", mask(ITEM_LAYER), "finishLayer", mask(FINISH_LAYER), "actorLayer", mask(ACTOR_LAYER),
            "TextStartDelay", make("TextStartDelay"), "loseText", make("LoseText"), "wallPrefab", wall,
            "mainCamera", mainCamera, "countdown", countdown, "mailScoreText", text("MailScoreText", ""),
            "textItemCount", text("ItemCountText", ""), "optScene", "ProtoScene", "stepAudioSource", audio("StepAudio"),
            "additionalAudioSource", audio("AdditionalAudio"), "mainThemeAudioSource", audio("MainThemeAudio"),
            "otherAudioClips", clips(4));
        wire(touch, "gameController", game, "swipeAudioSource", audio("SwipeAudio"), "swipeAudioClips", clips(4),
            "buttonsAudioSource", audio("ButtonsAudio"));
        wire(maze, "actor", actor, "wallPrefab", wall, "waterBar", waterBar.gameObject, "wallLayer", mask(WALL_LAYER),
            "itemPrefab", item, "mazeGeneratorObj", generator.gameObject);
        // Every public List<Sprite> field of the maze controller gets a one-sprite list, whatever
        // its name, so both controller types are filled without naming their fields.
        foreach (FieldInfo field in maze.GetType().GetFields())
        {
            if (field.FieldType == typeof(List<Sprite>))
            {
                field.SetValue(maze, sprites(1));
            }
        }
        if (tutorial)
        {
            // Only the tutorial maze is wired with the hint prefab; wire throws on a controller
            // that has no such public field.
            wire(maze, "hintPrefab", hint);
        }
        // The generator gets the wall prefab as its only wall piece.
        generator.wallPieces = new[] { wall };
        wire(mainCamera.AddComponent<CameraController>(), "player", actor, "waterBar", waterBar.gameObject, "mailBox", mailbox);
    }

    static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        // The parent is set before localPosition, so x and y are relative to the parent, or to the
        // world when there is none.
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject camera()
    {
        GameObject go = make("Main Camera");
        // Every scene has one camera named Main Camera; the maze scenes also put the
        // CameraController on it.
        go.AddComponent<Camera>().orthographicSize = 5;
        return go;
    }

    static GameObject prefab(string name, int layer, float colliderSize)
    {
        GameObject go = make(name);
        box(go, colliderSize, layer);
        Engine.prefab(go);
        return go;
    }

    static void box(GameObject go, float size, int layer)
    {
        // The layer is set alongside the collider so that raycasts and triggers filtered by layer
        // mask find this object.
        go.layer = layer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
    }

    static SpriteRenderer renderer(GameObject go, float width = 1, float height = 1)
    {
        SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
        // The sprite has only a size, 1 by 1 unless one is given, and no name.
        spriteRenderer.sprite = new Sprite { size = new Vector2(width, height) };
        return spriteRenderer;
    }

    static Text text(string name, string value, GameObject parent = null)
    {
        Text text = make(name, parent).AddComponent<Text>();
        text.text = value;
        return text;
    }

    static Button button(string name)
    {
        // Every button gets an Image, which is where look reads the sprite name.
        GameObject go = make(name);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    static AudioSource audio(string name)
    {
        AudioSource source = make(name).AddComponent<AudioSource>();
        source.clip = new AudioClip { length = 0.2f };
        return source;
    }

    static List<AudioClip> clips(int count)
    {
        var list = new List<AudioClip>();
        for (int i = 0; i < count; i++)
        {
            list.Add(new AudioClip { name = "clip" + i, length = 0.2f });
        }
        return list;
    }

    static List<Sprite> sprites(int count)
    {
        var list = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            list.Add(new Sprite { name = "sprite" + i });
        }
        return list;
    }

    /// <summary>
    /// For example, DANGER_LAYER 9 gives 1 &lt;&lt; 9 = 512; the actor tests 1 &lt;&lt; the layer
    /// of whatever it hits against masks like this one.
    /// </summary>
    static LayerMask mask(int layer) => 1 << layer;

    /// <summary>
    /// Every animation named gets the same duration, and each call builds a fresh asset.
    /// </summary>
    static SkeletonDataAsset skeleton(float duration, params string[] animations)
    {
        var asset = new SkeletonDataAsset();
        foreach (string animation in animations)
        {
            asset.skeletonData.animations.Add(new Spine.Animation { name = animation, duration = duration });
        }
        return asset;
    }

    /// <summary>
    /// Sets the target's public fields by name: name, value, name, value...
    /// </summary>
    static void wire(object target, params object[] fields)
    {
        // Pairs are read two at a time, so an odd count reads past the end and throws; a name that
        // is not a public field makes GetField return null and SetValue throw, and a value of the
        // wrong type throws as well. For example, wire(x, "a", 1, "b", 2) sets x.a to 1 and x.b to
        // 2.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i]).SetValue(target, fields[i + 1]);
        }
    }
}
