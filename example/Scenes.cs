/*
 * Builds every scene and prefab in code and registers the builders with Engine by name. Register
 * must run before any scene loads. Each scene builder then creates a camera, the scene's managers
 * and a canvas of UI objects, stores those objects in the managers' public fields and wires
 * buttons to manager methods. Panels are made inactive, so Host's screen dump and click lookup,
 * which check activeInHierarchy, ignore them until something shows them. The two fight scenes
 * share fight, which builds the arena and the spawner's HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the scene files and prefabs would hold: each builder creates a scene's objects, sets the
/// fields and wires each button to the method that the scene's button calls. No game logic here.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Host.Boot calls Register before Engine.Reset and loading Welcome; the names registered
        // here are the ones SceneManager.LoadScene and Host's open command accept.
        Engine.RegisterScene("Welcome", welcome);
        Engine.RegisterScene("Start", start);
        Engine.RegisterScene("CharacterSelect", characterSelect);
        Engine.RegisterScene("LevelSelect", levelSelect);
        Engine.RegisterScene("OneLevel_gaint", oneLevel);
        Engine.RegisterScene("OneEndless", oneEndless);
        foreach (Character c in CharacterManager.getAllCharacter())
        {
            // The path is copied into a local so each lambda keeps its own. The fighter is named
            // after the text past the last '/', so "a/b" gives "b"; a path with no '/' keeps its
            // whole text, since LastIndexOf returns -1 and -1 + 1 is 0.
            string path = c.prefab;
            Engine.RegisterPrefab(path, () => fighter(path.Substring(path.LastIndexOf('/') + 1)));
        }
        // Effects carry only a SpriteRenderer.
        Engine.RegisterPrefab("Prefabs/blood", () => effect("blood"));
        Engine.RegisterPrefab("Prefabs/blood_no", () => effect("blood_no"));
    }

    static void welcome()
    {
        // Welcome gets no canvas; Host.Boot relies on Welcome's Start loading the next scene.
        menuCamera();
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("Welcome").AddComponent<Welcome>();
    }

    static void start()
    {
        menuCamera();
        sdk();
        new GameObject("StartController").AddComponent<StartController>();
        Transform canvas = ui("Canvas").transform;
        button("start", canvas, () => SceneManager.LoadScene("CharacterSelect"), "开始游戏");
        button("levels", canvas, () => SceneManager.LoadScene("LevelSelect"), "选择关卡");
        button("freeCoins", canvas, () => { SDKManager.Instance.index = 3; SDKManager.Instance.SDKAD(0); }, "免费金币");
    }

    static void characterSelect()
    {
        menuCamera();
        sdk();
        var m = new GameObject("CharacterSelectManager").AddComponent<CharacterSelectManager>();
        Transform canvas = ui("Canvas").transform;
        m.man = image("man", canvas);
        m.manName = text("manName", canvas);
        m.coins = text("coins", canvas);
        // coinIcon has no label, so Host's click command finds it only by its name.
        button("coinIcon", canvas, m.addCoin);
        m.attackValue = image("attackValue", canvas, true);
        m.defendValue = image("defendValue", canvas, true);
        m.complexValue = image("complexValue", canvas, true);
        button("left", canvas, m.leftCharacter, "<");
        button("right", canvas, m.rightCharacter, ">");
        m.selectBtn = button("select", canvas, m.select, "选择").gameObject;
        // unlock and tv both call unlockCharacter; select, unlock and tv are stored as GameObjects
        // rather than Buttons.
        m.unlockBtn = button("unlock", canvas, m.unlockCharacter, "未解锁").gameObject;
        m.tvBtn = button("tv", canvas, m.unlockCharacter, "看视频解锁").gameObject;
        button("back", canvas, m.back, "返回");
        m.exitPanel = exitPanel(canvas);
    }

    static void levelSelect()
    {
        menuCamera();
        var c = new GameObject("LevelSelectController").AddComponent<LevelSelectController>();
        Transform canvas = ui("Canvas").transform;
        // pageView holds content, the parent the level pages go under; levelPage is handed to
        // Engine.Asset as the builder of the page prefab.
        c.pageView = ui("pageView", canvas);
        c.levelPageParent = ui("content", c.pageView.transform).transform;
        c.levelPageItemPrefab = Engine.Asset(levelPage);
        c.left = button("left", canvas, c.prePage, "<").gameObject;
        c.right = button("right", canvas, c.nextPage, ">").gameObject;
        button("back", canvas, c.back, "返回");
        c.exitPanel = exitPanel(canvas);
    }

    static void oneLevel()
    {
        // fight builds the camera, walls, canvas and spawner and hands the spawner back through
        // gen, which both the game manager and VideoTimeLevel hold.
        Transform canvas = fight(out GaintManGenManager gen);
        var gm = new GameObject("GaintGameManager").AddComponent<GaintGameManager>();
        gm.gain = gen;
        gm.coins = text("coins", canvas);
        // TimeCount sits on the time Text's own object.
        gm.timeCount = text("time", canvas).gameObject.AddComponent<TimeCount>();
        button("pause", canvas, gm.pause, "暂停");
        // The countdown is created active, unlike the panels below, and CountDown sets
        // Time.timeScale to 0 when enabled.
        gm.countDown = countDown(canvas);
        gm.userGuide = panel("userGuide", canvas);
        text("tip", gm.userGuide.transform, "按住屏幕拖动来移动，用武器击中对手！");
        button("guide", gm.userGuide.transform, gm.onUserGuideFinish, "知道了");

        // Several panels hold buttons with the same name (replay, levels, home). Host clicks the
        // first active match, and because the panels start inactive, only the one on view is
        // found. replay(true) is used from the pause panel and replay(false) from the result
        // panel.
        gm.pausePanel = panel("pausePanel", canvas);
        button("resume", gm.pausePanel.transform, gm.resume, "继续");
        button("replay", gm.pausePanel.transform, () => gm.replay(true), "重玩");
        button("levels", gm.pausePanel.transform, () => gm.selectLevel(true), "选择关卡");
        button("home", gm.pausePanel.transform, gm.home, "主页");

        gm.resultPanel = panel("resultPanel", canvas);
        Transform result = gm.resultPanel.transform;
        gm.resultImg = image("resultImg", result);
        gm.resultTitleWin = Resources.Load<Sprite>("Image/Result/win");
        gm.resultTitleFail = Resources.Load<Sprite>("Image/Result/fail");
        gm.starFail = Resources.Load<Sprite>("Image/Result/star_fail");
        gm.starTxtColorFail = Color.gray;
        gm.star1 = image("star1", result);
        gm.star2 = image("star2", result);
        gm.star3 = image("star3", result);
        // starTxt1 starts with text while starTxt2 and starTxt3 start empty, and Host's screen
        // skips empty Text until it is filled.
        gm.starTxt1 = text("starTxt1", result, "胜利");
        gm.starTxt2 = text("starTxt2", result);
        gm.starTxt3 = text("starTxt3", result);
        gm.successBtns = panel("successBtns", result);
        button("next", gm.successBtns.transform, gm.nextLevel, "下一关");
        button("replay", gm.successBtns.transform, () => gm.replay(false), "重玩");
        button("home", gm.successBtns.transform, gm.home, "主页");
        gm.failBtns = panel("failBtns", result);
        button("replay", gm.failBtns.transform, () => gm.replay(false), "重玩");
        button("levels", gm.failBtns.transform, () => gm.selectLevel(false), "选择关卡");
        button("characters", gm.failBtns.transform, gm.onSelectCharacter, "选择角色");
        button("home", gm.failBtns.transform, gm.home, "主页");

        gm.videoPanel = panel("videoPanel", canvas);
        // VideoTimeLevel sits on the panel itself and btns points back to that same panel; it gets
        // both the spawner and the game manager.
        var video = gm.videoPanel.AddComponent<VideoTimeLevel>();
        video.circle = image("circle", gm.videoPanel.transform, true);
        video.btns = gm.videoPanel;
        video.manager = gen;
        video.manderman = gm;
        text("tip", gm.videoPanel.transform, "看视频复活？");
        button("video", gm.videoPanel.transform, gm.video, "看视频复活");
        button("relive", gm.videoPanel.transform, video.onVideo, "看广告复活");
        button("dismiss", gm.videoPanel.transform, video.onDismiss, "放弃");
        gm.exitPanel = exitPanel(canvas);
    }

    static void oneEndless()
    {
        Transform canvas = fight(out GaintManGenManager gen);
        var m = new GameObject("OneEndlessGameManager").AddComponent<OneEndlessGameManager>();
        m.gain = gen;
        // The endless scene's countdown is built but not stored in the manager; its CountDown
        // still starts on its own when enabled.
        countDown(canvas);
        m.videoPanel = panel("videoPanel", canvas);
        var video = m.videoPanel.AddComponent<VideoTimeLimit>();
        video.circle = image("circle", m.videoPanel.transform, true);
        video.manager = m;
        button("video", m.videoPanel.transform, video.video, "看视频复活");
        button("relive", m.videoPanel.transform, video.onVideo, "看广告复活");
        button("dismiss", m.videoPanel.transform, video.onDismiss, "放弃");
        // Here btns is a separate hidden panel on the canvas, not the video panel as in oneLevel,
        // and its home button loads Start directly.
        video.btns = panel("btns", canvas);
        button("home", video.btns.transform, () => SceneManager.LoadScene("Start"), "主页");
    }

    /// <summary>The fight's camera, HUD and spawner, shared by both fight scenes.</summary>
    static Transform fight(out GaintManGenManager gen)
    {
        // An orthographic size of 7 shows 14 units of height; CameraResize is added on top of
        // that.
        var cam = camera();
        cam.orthographicSize = 7f;
        cam.gameObject.AddComponent<CameraResize>();
        sdk();
        // Walls are 2 units thick. The top and bottom span y 8..10 and -10..-8, the sides x 14..16
        // and -16..-14, leaving an inner arena 28 wide (x -14..14) and 16 high (y -8..8).
        wall(new Vector2(0f, 9f), new Vector2(32f, 2f));
        wall(new Vector2(0f, -9f), new Vector2(32f, 2f));
        wall(new Vector2(-15f, 0f), new Vector2(2f, 20f));
        wall(new Vector2(15f, 0f), new Vector2(2f, 20f));
        Transform canvas = ui("Canvas").transform;
        gen = new GameObject("GaintManGenManager").AddComponent<GaintManGenManager>();
        // Filled images show as 20-character bars in Host's screen; Man.Start sets an HP bar's
        // fill to HP / HP_BASE.
        gen.HPSliderPlayer = image("HPPlayer", canvas, true);
        gen.headPlayer = image("headPlayer", canvas);
        gen.namePlayer = text("namePlayer", canvas);
        gen.rightManInfo = ui("rightManInfo", canvas);
        gen.HPSliderAI = image("HPAI", gen.rightManInfo.transform, true);
        gen.headAI = image("headAI", gen.rightManInfo.transform);
        gen.nameAI = text("nameAI", gen.rightManInfo.transform);
        // HPAIObj starts hidden, with HPAIHit inside it.
        gen.HPSliderAIObj = panel("HPAIObj", canvas);
        gen.HPSliderAIHide = image("HPAIHit", gen.HPSliderAIObj.transform, true);
        gen.comboTip = text("comboTip", canvas);
        gen.contoller = image("controller", canvas);
        // dot is a child of controller; Host's drag command sets the dot's localPosition and
        // passes its transform to gen.drag.
        gen.contollerDot = image("dot", gen.contoller.transform);
        return canvas;
    }

    /// <summary>The arena's edge, about as far as CameraResize lets the camera go.</summary>
    static void wall(Vector2 position, Vector2 size)
    {
        // No Rigidbody2D is added, so each wall is a static collider.
        var go = new GameObject("wall");
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = size;
    }

    static GameObject countDown(Transform canvas)
    {
        GameObject go = ui("countDown", canvas);
        // The child Text has to exist before CountDown is added, since its count coroutine takes
        // that Text with GetComponentInChildren as soon as it starts.
        text("number", go.transform);
        go.AddComponent<CountDown>();
        return go;
    }

    /// <summary>The level page with its 8 levels, each a button, a lock, a row of 3 stars and a label.</summary>
    static LevelPage levelPage()
    {
        // Called through Engine.Asset from levelSelect; each page is sized 1920 by 1080.
        GameObject go = ui("LevelPage");
        (go.transform as RectTransform).sizeDelta = new Vector2(1920, 1080);
        var page = go.AddComponent<LevelPage>();
        for (int i = 0; i < LevelSelectController.levelsCountInPage; i++)
        {
            var level = ui("level" + (i + 1), go.transform).AddComponent<Level>();
            // The Text named Text goes under the level's button, so Host's label lookup shows
            // whatever is written there. Both lockImg.sprite and lockSp load Image/Level/lock.
            level.btn = button("btn", level.transform, () => { }).GetComponent<Image>();
            level.txt = text("Text", level.btn.transform);
            level.lockImg = image("lock", level.transform);
            level.lockImg.sprite = Resources.Load<Sprite>("Image/Level/lock");
            level.starObj = ui("stars", level.transform);
            level.starObj.AddComponent<PropertyValue>();
            // Each level gets three star images, star1 to star3, under a stars object carrying
            // PropertyValue.
            for (int s = 1; s <= 3; s++) image("star" + s, level.starObj.transform).sprite = Resources.Load<Sprite>("Image/Level/star");
            level.lockSp = Resources.Load<Sprite>("Image/Level/lock");
            level.unlockSp = Resources.Load<Sprite>("Image/Level/unlock");
            page.levels.Add(level);
        }
        return page;
    }

    /// <summary>A fighter: a body with its parts, each a circle with the FightCollider of its tag.</summary>
    static GameObject fighter(string name)
    {
        var root = new GameObject(name);
        // ManAI's force figures assume this drag of 2.
        root.AddComponent<Rigidbody2D>().drag = 2f;
        root.AddComponent<SpriteRenderer>();
        root.AddComponent<ManPlayer>();
        root.AddComponent<ManAI>();
        // Part tags must match what ManAI's findPart looks for (head, weaponAttack). The striking
        // part's attackDamage is used, times the striker's damageRate and the struck part's
        // damageRate. With both rates at 1, a striking weapon takes 20 HP, a striking head 5 and a
        // striking body 3.
        part<Body>(root, "body", new Vector3(0f, 0f), 0.6f, 3f);
        part<Head>(root, "head", new Vector3(0f, 1f), 0.4f, 5f);
        part<WeaponAttack>(root, "weaponAttack", new Vector3(0.9f, 0.5f), 0.3f, 20f);
        return root;
    }

    static void part<T>(GameObject root, string tag, Vector3 position, float radius, float damage) where T : FightCollider
    {
        var go = new GameObject(tag);
        // The part's name and tag are the same string.
        go.tag = tag;
        // SetParent with worldPositionStays false, followed by localPosition, places the part
        // relative to the root, e.g. the weapon at (0.9, 0.5) from it.
        go.transform.SetParent(root.transform, false);
        go.transform.localPosition = position;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = radius;
        var fc = go.AddComponent<T>();
        // ownerGameObject points each part back to its root fighter.
        fc.ownerGameObject = root;
        fc.attackDamage = damage;
    }

    static GameObject effect(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static Camera camera()
    {
        var go = new GameObject("Main Camera");
        // The MainCamera tag lets tag-based camera lookups find it; z -10 puts it in front of
        // objects at z 0.
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        return go.AddComponent<Camera>();
    }

    static void menuCamera()
    {
        // Menu scenes get CameraSizeControl with portrait off; the fight scenes use CameraResize
        // instead.
        camera().gameObject.AddComponent<CameraSizeControl>().portrait = false;
    }

    static void sdk()
    {
        // Each scene that calls sdk builds its own new SDKManager object.
        new GameObject("SDKManager").AddComponent<SDKManager>();
    }

    static GameObject exitPanel(Transform canvas)
    {
        GameObject go = panel("exitPanel", canvas);
        text("tip", go.transform, "确定退出游戏？");
        // exitYes only sets Host.quit, and Host's Run loop stops before reading the next command.
        // exitNo hides this panel, which its lambda captures.
        button("exitYes", go.transform, () => Host.quit = true, "退出");
        button("exitNo", go.transform, () => go.SetActive(false), "取消");
        return go;
    }

    static GameObject ui(string name, Transform parent = null)
    {
        // The RectTransform comes with the object. A null parent leaves it at the root, and
        // worldPositionStays false keeps its local values.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject panel(string name, Transform parent)
    {
        GameObject go = ui(name, parent);
        // Inactive objects and their children fail activeInHierarchy, so Host's screen and click
        // commands skip them until they are shown.
        go.SetActive(false);
        return go;
    }

    static Text text(string name, Transform parent, string value = "")
    {
        var t = ui(name, parent).AddComponent<Text>();
        // The default empty text keeps the object off Host's screen until it is filled.
        t.text = value;
        return t;
    }

    static Image image(string name, Transform parent, bool filled = false)
    {
        var img = ui(name, parent).AddComponent<Image>();
        // Host's screen draws filled images as bars; simple ones show only once an override sprite
        // is set.
        img.type = filled ? Image.Type.Filled : Image.Type.Simple;
        return img;
    }

    static Button button(string name, Transform parent, UnityAction action, string label = null)
    {
        GameObject go = ui(name, parent);
        // The Image goes on the button's own object. The label, if given, is a child Text named
        // Text, which Host reads for click-by-label and for the screen; without a label, only the
        // name works.
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        b.onClick.AddListener(action);
        if (label != null)
        {
            text("Text", go.transform, label);
        }
        return b;
    }
}
