/*
 * Builds each scene from plain GameObjects when Engine asks, wiring the game's scripts the way a
 * scene file would. Every clickable object is recorded in buttons with its listener, which Host's
 * click command looks up. Build clears buttons first, then dispatches on the build index:
 * Preloader, MainMenu, Levels, Trial, or a level for any other index. Small helpers create named
 * children at local positions, give images named blank sprites and turn objects into colliders on
 * fixed layers. Level lays out a two-row hex board that the two pieces must cover exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes a Unity project would hold, built in code with blank placeholder art: 0 Preloader,
/// 1 MainMenu, 2 Levels, 3 + n level n, and the Trial scene after the last level. Menus are laid out
/// in screen pixels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// 103 is 3 plus 100 levels, matching the 4 level-select pages of 25 buttons each.
    /// </summary>
    public const int trial = 103;
    /// <summary>
    /// Layer numbers for the colliders; the dragger and hint masks are built from them as bit
    /// masks.
    /// </summary>
    public const int cellLayer = 8, pieceLayer = 9, groundLayer = 10;
    /// <summary>
    /// The listener of each button of the scene, as its onClick would hold it.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();

    public static string Build(int buildIndex)
    {
        // Listeners belong to one scene, so the old scene's entries are dropped before new ones
        // register.
        buttons.Clear();
        switch (buildIndex)
        {
            case 0:
                Obj("Preloader").AddComponent<Preloader>();
                return "Preloader";
            case 1:
                MainMenu();
                return "MainMenu";
            case 2:
                Levels();
                return "Levels";
            case trial:
                // The Trial scene has a camera 10 units back and a plain Cube held by Trial; Host
                // reports the cube's world position.
                Camera cam = Obj("Main Camera", null, 0f, 0f, -10f).AddComponent<Camera>();
                Trial t = Obj("Trial").AddComponent<Trial>();
                t.m_Cube = Obj("Cube");
                t.m_DistanceZ = 5f;
                return "Trial";
            default:
                // Any other index is a level: level index n is announced as level n + 1.
                Level(buildIndex - Prefs.firstGameScene);
                return "Level " + (buildIndex - Prefs.firstGameScene + 1);
        }
    }

    private static void MainMenu()
    {
        GameObject canvas = Obj("Main menu");
        canvas.AddComponent<AudioSource>();
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.btnSfx = new AudioClip { name = "button" };
        // Sprites carry only a name, which is what Host prints in brackets.
        menu.soundOnSprite = new Sprite { name = "sound on" };
        menu.soundOffSrrite = new Sprite { name = "sound off" };
        // The Play background sits at the same point, (400, 300), as the Play button.
        menu.playButtonBG = Img("Play background", canvas, "rays", 400f, 300f).transform;
        Button("Play", canvas, menu.Play, 400f, 300f);
        // Button returns the Image, which MainMenu keeps as the sound icon.
        menu.soundIcon = Button("Sound", canvas, menu.SoundToggle, 100f, 100f);
        Button("Rate us", canvas, menu.RateUs, 400f, 100f);
        Button("Exit", canvas, menu.Exit, 700f, 100f);
        menu.fadeImage = Fade(canvas);
    }

    private static void Levels()
    {
        GameObject canvas = Obj("Level select");
        canvas.AddComponent<AudioSource>();
        Levels levels = canvas.AddComponent<Levels>();
        levels.btnSfx = new AudioClip { name = "button" };
        levels.starAwardSfx = new AudioClip { name = "star award" };
        levels.adSprite = new Sprite { name = "video ad" };
        // The pages root is not parented to the canvas; each page below it sits one screen width
        // further right.
        levels.totalAreaRoot = (RectTransform)new GameObject("Pages", typeof(RectTransform)).transform;
        levels.levelsScroll = Obj("Scrollbar", canvas, 400f, 20f).AddComponent<Scrollbar>();
        levels.levelNameTxt = Label("Page name", canvas, 400f, 570f);
        levels.totalLevelCompleteTxt = Label("Levels open", canvas, 100f, 570f);
        levels.totalStarAchieveTxt = Label("Stars", canvas, 700f, 570f);
        string[] pageNames = { "Easy", "Normal", "Hard", "Expert" };
        for (int p = 0; p < pageNames.Length; p++)
        {
            // With Screen.width 800, page p starts at x = 800p, so with no camera Host's Visible
            // counts only a page whose position falls within 0 to 800.
            GameObject page = Obj(pageNames[p] + " page", levels.totalAreaRoot.gameObject, p * Screen.width);
            levels.levelClass[p] = new LevelClass { name = pageNames[p], allButton = new LevelButton[25] };
            for (int b = 0; b < 25; b++)
            {
                // Levels are numbered from 1 across pages: button 7 of page 1 is "Level 33", with
                // tgtScene 32, a zero-based level.
                string name = "Level " + (p * 25 + b + 1);
                // Five columns 150 pixels apart from x 100 and five rows 100 pixels apart from y
                // 500: button 7 sits at (400, 400).
                LevelButton button = Obj(name, page, 100f + b % 5 * 150f, 500f - b / 5 * 100f).AddComponent<LevelButton>();
                button.levelScript = levels;
                button.tgtScene = p * 25 + b;
                button.unlockPanelRoot = Label(name + " open", button.gameObject).gameObject;
                // The open panel's label shows the level number.
                button.unlockPanelRoot.GetComponent<Text>().text = (p * 25 + b + 1).ToString();
                button.lockPanelRoot = Img(name + " locked", button.gameObject, "lock").gameObject;
                button.starPanelRoot = Obj(name + " stars", button.gameObject);
                for (int s = 0; s < 3; s++)
                {
                    // The three stars sit 30 pixels below the button, at x -30, 0 and 30.
                    button.stars[s] = Img("Star " + (s + 1), button.starPanelRoot, "star", (s - 1) * 30f, -30f).gameObject;
                }
                // Clicking a level button runs LevelButton.Execute, as its onClick would.
                buttons[button.gameObject] = button.Execute;
                levels.levelClass[p].allButton[b] = button;
            }
        }
        // The highlighter has no parent, so Host lists it without a parent prefix.
        levels.hightlighter = new GameObject("Highlighter", typeof(RectTransform)).transform;
        levels.hightlighter.gameObject.AddComponent<Image>().sprite = new Sprite { name = "highlight" };
        // Prev and Next move the level select one page left or right through ChangeLevels.
        Button("Prev", canvas, () => levels.ChangeLevels(-1), 30f, 300f);
        Button("Next", canvas, () => levels.ChangeLevels(1), 770f, 300f);
        levels.fadeImage = Fade(canvas);
    }

    /// <summary>
    /// Two rows of 2 to 4 cells; piece 1 covers the first row and the first cell of the second, piece
    /// 2 the rest. The camera looks down, 60 pixels to a unit.
    /// </summary>
    private static void Level(int n)
    {
        // Board width cycles with the level: n = 0, 1, 2, 3 give 2, 3, 4, 2 cells per row.
        int width = 2 + n % 3;
        // Set 20 units up at x 2, z -1.5, between the board (z 0 to 0.866) and the pieces waiting
        // at z -2.5 and -4.5.
        GameObject cam = Obj("Main Camera", null, 2f, 20f, -1.5f);
        cam.AddComponent<Camera>();
        // Turned 90 degrees about X to face straight down.
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Obj("InputManager").AddComponent<InputManager>();
        Obj("EventSystem").AddComponent<EventSystem>();
        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        sound.backgroundSfx = new AudioClip { name = "music" };
        sound.blockPickupSfx = new AudioClip { name = "pickup" };
        sound.blockReleaseSfx = new AudioClip { name = "release" };
        sound.blockResetSfx = new AudioClip { name = "reset" };
        sound.starSfx = new AudioClip { name = "star" };
        sound.starReduceSfx = new AudioClip { name = "star lost" };
        sound.hintSfx = new AudioClip { name = "hint" };
        sound.win_Sfx = new AudioClip { name = "win" };
        // A 40 by 40 slab 0.1 thick centred at y -0.05, so its top is at height 0, where HexaBlock
        // keeps shadows.
        Box(Obj("Ground", null, 2f, -0.05f), groundLayer, new Vector3(40f, 0.1f, 40f));

        GameObject board = Obj("Background");
        // Both pieces start at height 0.5, below the board on screen and clear of the cells.
        GameObject[] pieces = { Obj("Piece 1", null, 0f, 0.5f, -2.5f), Obj("Piece 2", null, 1f, 0.5f, -4.5f) };
        for (int r = 0; r < 2; r++)
        {
            for (int q = 0; q < width; q++)
            {
                // The second row shifts half a cell right and 0.866 forward, so neighbouring cells
                // are one unit apart: from (0, 0, 0) to (0.5, 0, 0.866) is sqrt(0.25 + 0.75) = 1.
                Vector3 at = new Vector3(q + r * 0.5f, 0f, r * 0.866f);
                Box(Obj("Cell " + q + "," + r, board, at.x, at.y, at.z), cellLayer, new Vector3(0.9f, 0.2f, 0.8f)).blockType = BlockType.background;
                // Row 0 and cell 0 of row 1 go to piece 1, the rest of row 1 to piece 2: width 3
                // gives piece 1 four hexes and piece 2 two.
                int p = r == 1 && q > 0 ? 1 : 0;
                // The HexaBlockRoot is added on a piece's first hex and reused for the rest.
                HexaBlockRoot piece = pieces[p].GetComponent<HexaBlockRoot>() ?? pieces[p].AddComponent<HexaBlockRoot>();
                // A piece's match target is the first cell it covers: (0, 0.5, 0) for piece 1 and
                // (1.5, 0.5, 0.866) for piece 2.
                if (piece.matchTarget == null)
                {
                    piece.matchTarget = Obj("Piece " + (p + 1) + " target", null, at.x, 0.5f, at.z).transform;
                }
                // Offsets are taken from the target, so when the piece root stands at its target,
                // every hex lies over its cell; at width 3, piece 2's hexes get local x 0 and 1.
                Vector3 local = at - piece.matchTarget.position;
                // Piece hexes are taller colliders (0.4) than cells (0.2) and sit on their own
                // layer, so raycasts can tell them apart.
                Box(Obj("Piece " + (p + 1) + " hex " + q + "," + r, pieces[p], local.x, 0f, local.z), pieceLayer, new Vector3(0.9f, 0.4f, 0.8f)).blockType = BlockType.block;
            }
        }

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<CanvasRoot>().hintTxt = Label("Hints", canvas);
        UIAnimation stars = canvas.AddComponent<UIAnimation>();
        for (int s = 0; s < 3; s++)
        {
            stars.stars[s] = Img("Star " + (s + 1), canvas, "star").gameObject;
        }
        GameObject win = Label("Win", canvas).gameObject;
        win.GetComponent<Text>().text = "Level complete";
        // Win starts hidden; HexaDragger gets it as winObj.
        win.SetActive(false);

        HexaDragger dragger = Obj("HexaDragger").AddComponent<HexaDragger>();
        dragger.background = board.transform;
        dragger.winObj = win;
        // Masks are bit fields: cell layer 8 gives 1 << 8 = 256, piece layer 9 gives 512 and the
        // ground layer gives 1024.
        dragger.HexaBGMask = 1 << cellLayer;
        dragger.HexaBlockMask = 1 << pieceLayer;
        dragger.groundMask = 1 << groundLayer;
        // These prefabs are empty named objects kept out of Engine.objects.
        dragger.blockPiece = new[] { Prefab("Piece 1 look"), Prefab("Piece 2 look") };
        dragger.shadowPrefab = Prefab("Shadow");
        dragger.bgBlockPrefab = Prefab("Tile");
        dragger.bgHighLightPrefab = Prefab("Light");
        HintController hints = Obj("HintController").AddComponent<HintController>();
        hints.hexaBGMask = 1 << cellLayer;
        hints.hexaBGHintObj = Prefab("Cell hint");
        hints.hexaBlockHintObj = Prefab("Piece hint");
        // The Hint button gets no position, so it sits at the canvas origin.
        Button("Hint", canvas, hints.GetHint);
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent; a null
        // parent puts the object at the root.
        g.transform.SetParent(parent == null ? null : parent.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // A prefab is kept out of the scene.
    private static GameObject Prefab(string name)
    {
        GameObject g = new GameObject(name);
        // Removing it from Engine.objects keeps Host's listings and click search from finding it.
        Engine.objects.Remove(g);
        return g;
    }

    private static HexaBlock Box(GameObject g, int layer, Vector3 size)
    {
        g.layer = layer;
        g.AddComponent<BoxCollider>().size = size;
        // The ground gets only a collider and returns null; cells and piece hexes get a HexaBlock
        // whose blockType the caller sets.
        return layer == groundLayer ? null : g.AddComponent<HexaBlock>();
    }

    private static Text Label(string name, GameObject parent, float x = 0f, float y = 0f) => Obj(name, parent, x, y).AddComponent<Text>();

    private static Image Img(string name, GameObject parent, string sprite, float x = 0f, float y = 0f)
    {
        Image image = Obj(name, parent, x, y).AddComponent<Image>();
        // A null sprite name leaves the image without a sprite, which Host then reports as an
        // empty value.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    private static Image Button(string name, GameObject parent, Action onClick, float x = 0f, float y = 0f)
    {
        // The sprite is named after the button in lower case, so "Rate us" shows as [rate us].
        Image image = Img(name, parent, name.ToLower(), x, y);
        // Registering here is what makes the object clickable from Host.
        buttons[image.gameObject] = onClick;
        return image;
    }

    private static Image Fade(GameObject parent)
    {
        // A black image with no sprite at the screen centre, (400, 300) of 800 by 600.
        Image fade = Img("Fade", parent, null, 400f, 300f);
        fade.color = Color.black;
        return fade;
    }
}
