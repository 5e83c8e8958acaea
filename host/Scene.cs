/*
 * Builds in code the scene objects and prefab assets that the game scripts expect, and wires their
 * serialized fields as an editor would. Build first calls Assets, which registers the car, gold,
 * map and audio assets and every UI panel with EngineHost. It then creates the camera, the
 * managers and the GameMain animator, whose three states carry the FSM behaviours. N creates plain
 * objects, U adds a RectTransform for UI, and Txt, Img, Btn and Pair build common UI pieces. Fill
 * reflects over a panel script and creates a child for each public field that is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the scene and the prefabs it would hold, every serialized field wired.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // Assets runs before any scene object is created, so every prefab and panel is registered
        // by the time those objects exist.
        Assets();
        var cam = N(null, "Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        // An orthographic size of 5 shows 10 world units vertically.
        cam.GetComponent<Camera>().orthographicSize = 5;
        var body = N(null, "PlayerBody").transform;
        var test = cam.AddComponent<Test>();
        test.offset = new Vector3(0, 0, 10);
        // Test's player and PlayerBody both point at the same body transform that GameManager
        // receives below.
        test.player = test.PlayerBody = body;
        N(null, "SaveManager", typeof(SaveManager));
        var sm = N(null, "SceneManagers", typeof(SceneManagers)).GetComponent<SceneManagers>();
        // CombatPanel sits under SceneManagers and has two empty children, Cars and Golds.
        var cp = N(sm.transform, "CombatPanel", typeof(SpriteRenderer));
        N(cp.transform, "Cars");
        N(cp.transform, "Golds");
        sm.CombatPanel = cp.GetComponent<SpriteRenderer>();
        foreach (var t in new[] { typeof(MapManager), typeof(UIManager), typeof(JsonTest), typeof(TaskTestController) })
        {
            N(null, t.Name, t);
        }
        var g = N(null, "GameManager", typeof(GameManager)).GetComponent<GameManager>();
        g.m_PlayerBody = body;
        g.m_MapSelect = N(null, "MapSelect").transform;
        var an = N(null, "GameMain", typeof(Animator), typeof(PurchaseManager), typeof(GameMain)).GetComponent<Animator>();
        // The order matters because index i becomes the state's StateType value: Login is 0, Game
        // 1 and Combat 2, matching GameStateType.
        StateMachineBehaviour[] fsm = { new FSM_Login(), new FSM_Game(), new FSM_Combat() };
        for (int i = 0; i < fsm.Length; i++)
        {
            an.states.Add(new AnimatorState { name = fsm[i].GetType().Name, parameter = "StateType", value = i, behaviours = { fsm[i] } });
        }
        // The Canvas is created inline as the parent; Input under it gets two images, Left and
        // Right.
        var input = U(U(null, "Canvas").transform, "Input", typeof(InputController)).GetComponent<InputController>();
        input.m_LeftButton = Img(input.transform, "Left");
        input.m_RightButton = Img(input.transform, "Right");
        N(null, "ControllerTest", typeof(SELNOVIA.ControllerTest));
        N(null, "PlayerMove", typeof(SpriteRenderer), typeof(PlayerMove)).GetComponent<SpriteRenderer>().sprite = new Sprite("blank");
    }

    static void Assets()
    {
        // Registers five car prefabs named "1" to "5". Each has sprite carN, a solid 0.5 by 1
        // collider, two trails, a shadow, an audio child named Left and an inactive Die particle
        // system.
        for (int n = 1; n <= 5; n++)
        {
            var car = N(null, "" + n, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource));
            car.GetComponent<SpriteRenderer>().sprite = new Sprite("car" + n);
            Box(car, 0.5f, 1, false);
            N(car.transform, "Trail0", typeof(TrailRenderer));
            N(car.transform, "Trail1", typeof(TrailRenderer));
            N(car.transform, "Shadow", typeof(SpriteRenderer));
            N(car.transform, "Left", typeof(AudioSource));
            N(car.transform, "Die", typeof(ParticleSystem)).SetActive(false);
            EngineHost.AddAsset("Prefab/CarPrefab/" + n, car);
        }
        var gold = N(null, "Gold", typeof(SpriteRenderer));
        gold.tag = "Gold";
        Box(gold, 0.5f, 0.5f, true);
        EngineHost.AddAsset("Prefab/Obj/Gold", gold);
        EngineHost.AddAsset("Prefab/Obj/boom", N(null, "boom", typeof(ParticleSystem)));
        var map = N(null, "13").transform;
        // Lays nine 20 by 20 trigger tiles in a 3 x 3 grid centred on the map root: i=0 goes to
        // (-20,-20), i=4 to (4%3*20-20, 4/3*20-20) = (0,0), and i=8 to (20,20).
        for (int i = 0; i < 9; i++)
        {
            var tile = N(map, "Tile" + i, typeof(SpriteRenderer));
            tile.tag = "Map";
            Box(tile, 20, 20, true);
            tile.transform.localPosition = new Vector3(i % 3 * 20 - 20, i / 3 * 20 - 20, 0);
        }
        EngineHost.AddAsset("Prefab/Map/13", map.gameObject);
        foreach (var s in new[] { "CarMoveSound/3", "CarDieSound/1", "Sound/drifting2", "Sound/10", "Sound/11", "Sound/12" })
        {
            // The clip is named after the part that follows the first slash, so "Sound/drifting2"
            // registers AudioClip/Sound/drifting2 holding a clip named "drifting2".
            EngineHost.AddAsset("AudioClip/" + s, new AudioClip(s.Substring(s.IndexOf('/') + 1)));
        }
        Panel<MainUI>("Main", (m, p) =>
        {
            m.t_Experience = Pair(p, "Experience");
            Fill(m, p);
            // The list reads buttons that Fill created on the line above; built before Fill, it
            // would hold nulls.
            p.gameObject.AddComponent<ButtonEvnetManager>().mBtnList = new List<Button> { m.m_BeginGame, m.m_Noads, m.m_Setting, m.m_Shop, m.m_MySelf, m.m_TaskReset, m.m_Restor };
        });
        Panel<CombatUI>("Combat", (c, p) =>
        {
            // m_InputTeaching is set by hand so it can get the two hint children; Fill skips it
            // because it is no longer null.
            c.m_InputTeaching = U(p, "InputTeaching");
            U(c.m_InputTeaching.transform, "LeftHint");
            U(c.m_InputTeaching.transform, "RightHint");
        });
        Panel<AccountUI>("Account", (a, p) =>
        {
            a.m_ClickContinue = Btn(p, "Continue");
            // t_oughtGetGold is nested under GoldRow, so it is wired here; Fill only creates
            // direct children of the panel.
            a.t_oughtGetGold = Txt(U(p, "GoldRow").transform, "t_oughtGetGold");
            a.t_Exp = Pair(p, "Exp");
        });
        Panel<AwardUI>("Award", (a, p) =>
        {
            var drop = U(p, "DropBox").transform;
            a.DropBox = drop.gameObject;
            for (int i = 1; i <= 3; i++)
            {
                // Each box is a button with an RV image child, and the images are added in order
                // from Box1 to Box3.
                a.m_Images.Add(Img(Btn(drop, "Box" + i).transform, "RV"));
            }
            a.m_ClickExit = Btn(drop, "Exit");
            a.OpenBox = U(p, "OpenBox");
            // The Open button gets a persistent listener that calls OpenBoxClick.
            Btn(a.OpenBox.transform, "Open").onClick.AddPersistentListener(a.OpenBoxClick);
            var chest = U(a.OpenBox.transform, "Chest", typeof(Animator), typeof(AwardAnimatorFinish));
            chest.GetComponent<Animator>().states.Add(new AnimatorState { name = "Open" });
            a.m_AwardAnimator = chest.GetComponent<AwardAnimatorFinish>();
            // OpenBox is hidden only after its children and the chest are built.
            a.OpenBox.SetActive(false);
        });
        Panel<ShopUI>("Shop", (s, p) =>
        {
            // The chained assignment stores the same ShopScale in m_shopManager and in the local
            // variable.
            var scale = s.m_shopManager = p.gameObject.AddComponent<ShopScale>();
            scale.m_Content = U(p, "Content").transform;
            var item = U(scale.m_Content, "Item", typeof(Image), typeof(Button), typeof(Commcondity));
            var comm = item.GetComponent<Commcondity>();
            comm.m_Lock = U(item.transform, "Lock");
            comm.m_Price = Txt(item.transform, "Price");
            // The Item object is left inactive and stored in m_Item.
            item.SetActive(false);
            scale.m_Item = item;
            s.m_use = Btn(p, "Use");
            s.m_TopExp = Pair(p, "TopExp");
            s.m_Hint = U(p, "Hint");
            s.m_PlayerUse = Btn(s.m_Hint.transform, "PlayerUse");
            s.PlayerUseImage = Img(s.m_PlayerUse.transform, "PlayerUseImage");
            s.m_EnemyUse = Btn(s.m_Hint.transform, "EnemyUse");
            s.EnemyUseImage = Img(s.m_EnemyUse.transform, "EnemyUseImage");
            // Fill must run before the SetActive calls below, because it creates m_Shader and
            // m_NetHit; calling SetActive first would hit null fields.
            Fill(s, p);
            s.m_Hint.SetActive(false);
            s.m_Shader.SetActive(false);
            s.m_NetHit.SetActive(false);
        });
        // Setting and Resurgence need no custom wiring; Fill creates all of their buttons.
        Panel<SettingUI>("Setting", null);
        Panel<ResurgenceUI>("Resurgence", null);
    }

    /// <summary>
    /// A panel prefab: root with a hidden CanvasGroup and its script; what wire leaves unset Fill wires.
    /// </summary>
    static void Panel<T>(string name, Action<T, Transform> wire) where T : Component
    {
        // Each panel starts invisible with raycasts off, the same state BasePanel.OnExit leaves it
        // in.
        var root = U(null, name, typeof(CanvasGroup));
        var group = root.GetComponent<CanvasGroup>();
        group.alpha = 0;
        group.blocksRaycasts = false;
        var ui = root.AddComponent<T>();
        // wire runs first so the fields it builds are no longer null and Fill leaves them alone.
        wire?.Invoke(ui, root.transform);
        Fill(ui, root.transform);
        EngineHost.AddAsset("UIPanel/" + name, root);
    }

    /// <summary>
    /// Each unset public UI field of c gets a child of its kind, named as the field without "m_".
    /// </summary>
    static void Fill(Component c, Transform p)
    {
        // DeclaredOnly limits this to fields declared on the panel type itself, and the null
        // filter keeps values already set.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => f.GetValue(c) == null))
        {
            // For example, m_BeginGame becomes a child named "BeginGame", while t_Experience keeps
            // its name.
            var n = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name;
            var t = f.FieldType;
            // A CanvasGroup field gets the root's own group instead of a new child; fields of any
            // type not listed here stay null.
            object v = t == typeof(CanvasGroup) ? p.GetComponent<CanvasGroup>()
                : t == typeof(GameObject) ? U(p, n)
                : t == typeof(Button) ? Btn(p, n)
                : t == typeof(Text) ? Txt(p, n)
                : t == typeof(Image) ? Img(p, n)
                : t == typeof(Slider) ? U(p, n, t).GetComponent<Slider>()
                : null;
            if (v != null)
            {
                f.SetValue(c, v);
            }
        }
    }

    static GameObject N(Transform p, string name, params Type[] c)
    {
        var go = new GameObject(name, c);
        // With a null parent the object stays at the scene root.
        if (p != null)
        {
            go.transform.SetParent(p);
        }
        return go;
    }

    /// <summary>
    /// RectTransform is put first among the component types passed to N.
    /// </summary>
    static GameObject U(Transform p, string name, params Type[] c) => N(p, name, c.Prepend(typeof(RectTransform)).ToArray());

    static Text Txt(Transform p, string name) => U(p, name, typeof(Text)).GetComponent<Text>();

    static Image Img(Transform p, string name) => U(p, name, typeof(Image)).GetComponent<Image>();

    /// <summary>
    /// A button gets an Image alongside its Button component.
    /// </summary>
    static Button Btn(Transform p, string name) => U(p, name, typeof(Image), typeof(Button)).GetComponent<Button>();

    /// <summary>
    /// An object with two Texts: the value and the value needed.
    /// </summary>
    static GameObject Pair(Transform p, string name)
    {
        // For example, "Exp" gets the children ExpNow and ExpMax.
        var go = U(p, name);
        Txt(go.transform, name + "Now");
        Txt(go.transform, name + "Max");
        return go;
    }

    static void Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
    }
}
