/*
 * Builds every scene's objects in code and wires the scripts' public fields. Register stores one
 * builder per scene name, then builds the shared prefabs straight away into static fields that
 * BuildMain reads later. The helpers share one pattern: Make creates a scene object and fixes its
 * tag, parent and active state; Solid, Unit, Enemy, Bullet and Effect add parts to prefabs made by
 * Engine.Prefab. Names matter, because objects are found by name elsewhere: tests read
 * "ExplodeBall(Clone)", and sound clips are heard as "sound: <name>".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity editor's part: builds the objects of the four scenes and the prefabs in code and
/// wires the scripts' public fields. Art and sound are blank named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The four sprites keep this order, and the settings scene and the main scene's GameMaster get
    /// the very same array.
    /// </summary>
    private static readonly Sprite[] toggleSprites = { Named<Sprite>("sound-on"), Named<Sprite>("sound-muted"), Named<Sprite>("autolock-on"), Named<Sprite>("autolock-off") };
    /// <summary>
    /// BuildPrefabs fills these and BuildMain reads them, so Main must not be built before Register
    /// has finished.
    /// </summary>
    private static GameObject wall, floor, box, attackUp, speedUp, rock, leaf, lighter, redcan, heroBullet, enemyBullet, leafStrike, explodeBall, numText, hpText, marker;

    public static void Register()
    {
        Engine.RegisterScene("StartMenu", BuildStartMenu);
        Engine.RegisterScene("SettingsMenu", BuildSettingsMenu);
        Engine.RegisterScene("HelperMenu", BuildHelperMenu);
        Engine.RegisterScene("Main", BuildMain);
        BuildPrefabs();
    }

    private static void BuildStartMenu()
    {
        Make("GameSystem").AddComponent<GameMaster>();
        SM_SlotShower slot = Make("SlotPanel").AddComponent<SM_SlotShower>();
        slot.slotShowText = Label("SlotText", slot.gameObject);
        slot.recordShowText = Label("RecordText", slot.gameObject);
        // The coin panel starts inactive. Its three labels are its children, so they stay out of
        // activeInHierarchy until the panel is shown.
        SM_CoinExpShow coins = Make("CoinExchangePanel", null, false).AddComponent<SM_CoinExpShow>();
        coins.detailValueText = Label("CoinDetail", coins.gameObject);
        coins.inputText = Label("CoinInput", coins.gameObject);
        coins.statuText = Label("CoinStatus", coins.gameObject);
    }

    private static void BuildSettingsMenu()
    {
        GameMaster master = Make("GameSystem").AddComponent<GameMaster>();
        // Here the toggles have no sprite and no parent. In the main scene the sfx toggle is
        // instead parented to the pause menu.
        master.sfxToggleImg = Icon("SfxToggle", null, null);
        master.autoLockToggleImg = Icon("AutoLockToggle", null, null);
        master.usingSprLists = toggleSprites;
    }

    private static void BuildHelperMenu()
    {
        Make("GameSystem").AddComponent<GameMaster>().helperTextShower = Label("HelperText", null);
    }

    private static void BuildMain()
    {
        GameObject system = Make("GameSystem-Main");
        GameMaster master = system.AddComponent<GameMaster>();
        system.AddComponent<AudioSource>();
        system.AddComponent<ExpController>().numShowCanva = numText;
        // Builds a 20 by 20 map with one weight of 6 per map object. enemiesGO, enemyMaxHP and
        // enemyAtk are parallel arrays: Leaf has 120 hp and 25 attack, Lighter 100 and 12, Redcan
        // 160 and 15, so index 2 is Redcan's 160.
        master.mapMaxSizX = master.mapMaxSizY = 20;
        master.mapWallsGO = new[] { wall };
        master.mapBgGO = new[] { floor };
        master.mapObjsGO = new[] { box, attackUp, speedUp, rock };
        master.mapObjsP = new[] { 6, 6, 6, 6 };
        master.enemiesGO = new[] { leaf, lighter, redcan };
        master.enemyMaxHP = new[] { 120f, 100f, 160f };
        master.enemyAtk = new[] { 25f, 12f, 15f };
        master.drawMarkerCanva = marker;
        master.numTextCanva = numText;
        master.usingSprLists = toggleSprites;

        GameObject hero = Make("Greenhead", "Player");
        // The hero is made with Make rather than Solid, so Unit adds its renderer and a 0.8
        // collider itself.
        HPControl heroHP = Unit(hero, 0.8f);
        heroHP.hp = heroHP.maxHP = 300;
        heroHP.healSpeed = 2;
        heroHP.healAmount = 5;
        hero.AddComponent<Rigidbody2D>();
        hero.AddComponent<MoveControl>();
        GreenheadShoot shoot = hero.AddComponent<GreenheadShoot>();
        shoot.createBullet = heroBullet;
        shoot.blueExplodeBall = explodeBall;
        shoot.shootSpeed = 9;
        // The explode ball's button is a separate root object, reached only through this field.
        shoot.explodeBallButton = Make("ExplodeBallButton").AddComponent<Button>();
        Make("Weapon").AddComponent<WeaponControl>();
        GameObject cam = Make("Main Camera", "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CamControl>().smooth = 5;
        // The joystick starts inactive, and the always-active JoystickArea holds the reference to
        // it.
        GameObject joystick = Make("Joystick", null, false);
        joystick.AddComponent<JoystickMovement>();
        Make("JoystickArea").AddComponent<JoystickCtrl>().joystickCanva = joystick;

        PlyInfoTaskControl hud = Make("HUD").AddComponent<PlyInfoTaskControl>();
        hud.hpBarFiller = Icon("HPBar", Named<Sprite>("hp-bar"), hud.gameObject);
        hud.expBarFiller = Icon("ExpBar", Named<Sprite>("exp-bar"), hud.gameObject);
        hud.hpBarText = Label("HPText", hud.gameObject);
        hud.expBarText = Label("ExpText", hud.gameObject);
        hud.roundText = Label("RoundText", hud.gameObject);
        hud.coinsText = Label("CoinsText", hud.gameObject);
        // Both menus start inactive, so the children built under them stay hidden until a menu is
        // activated.
        master.onPauseMenu = Make("PauseMenu", null, false);
        master.sfxToggleImg = Icon("SfxToggle", null, master.onPauseMenu);
        master.onLoseMenu = Make("LoseMenu", null, false);
        master.loseMenuADText = Label("LoseText", master.onLoseMenu);
        // The invulnerable icon is built active and then switched off, and the field keeps its
        // GameObject rather than the Image.
        master.unatkableBuff = Icon("InvulnerableIcon", Named<Sprite>("invulnerable"), null).gameObject;
        master.unatkableBuff.SetActive(false);
    }

    private static void BuildPrefabs()
    {
        // The damage-number and hp-label prefabs come first because Unit copies numText and hpText
        // into every HPControl, including the box's below.
        numText = Engine.Prefab("NumText");
        NumTextShow num = numText.AddComponent<NumTextShow>();
        num.showNumText = numText.AddComponent<Text>();
        num.lifeTimer = 1;
        num.riseSpeed = 0.05f;
        num.riseDistance = 20;
        hpText = Engine.Prefab("HPLabel");
        hpText.AddComponent<HPTextShow>().showHPText = hpText.AddComponent<Text>();
        marker = Engine.Prefab("LockMarker");
        marker.AddComponent<MarkerShow>().showMarker = marker.AddComponent<Image>();
        marker.GetComponent<Image>().sprite = Named<Sprite>("marker");
        // All three effects must exist before the bullets, enemies and explode ball that point at
        // them. Only ExplodeFx expands.
        GameObject hitFx = Effect("HitFx", false), spawnFx = Effect("SpawnFx", false), explodeFx = Effect("ExplodeFx", true);

        // A wall is tagged Walls with a full-size collider, and a box is tagged Boxes. Unit finds
        // the box's collider already there, so it keeps 0.9 and only adds HPControl.
        wall = Solid("Wall", "Walls", 1);
        floor = Engine.Prefab("Floor");
        floor.AddComponent<Renderer>();
        box = Solid("Box", "Boxes", 0.9f);
        Unit(box, 0.9f);
        attackUp = Solid("AttackUpBall", "Untagged", 0.6f);
        attackUp.AddComponent<AttackUp>().numTextCanva = numText;
        speedUp = Solid("SpeedUpBall", "Untagged", 0.6f);
        speedUp.AddComponent<SpeedUp>().numTextCanva = numText;
        rock = Solid("Rock", "PhysObjs", 1);

        // The leaf strike lives 0.3 seconds with a 1.2 collider, while the other two keep a timer
        // of 0 and a 0.3 collider. Lighter and Redcan share the enemyBullet prefab.
        leafStrike = Bullet("LeafStrike", 0.3f, 1.2f, hitFx);
        enemyBullet = Bullet("EnemyBullet", 0, 0.3f, hitFx);
        heroBullet = Bullet("HeroBullet", 0, 0.3f, hitFx);
        leaf = Enemy("Leaf", spawnFx);
        leaf.AddComponent<LeafMove>();
        leaf.AddComponent<LeafShoot>().createAttack = leafStrike;
        lighter = Enemy("Lighter", spawnFx);
        // Lighter keeps up to 4 and shoots at 4, while Redcan keeps up to 5 and shoots at 3. Each
        // plays its own shot sound.
        lighter.AddComponent<LighterMove>().maxDistance = 4;
        LighterShoot lighterShoot = lighter.AddComponent<LighterShoot>();
        lighterShoot.createBullet = enemyBullet;
        lighterShoot.shootSpeed = 4;
        lighterShoot.spawnSfx = Named<AudioClip>("lighter-shot");
        lighterShoot.isPlaySpawnSfx = true;
        redcan = Enemy("Redcan", spawnFx);
        redcan.AddComponent<RedcanMove>().maxDistance = 5;
        RedcanShoot redcanShoot = redcan.AddComponent<RedcanShoot>();
        redcanShoot.createBullet = enemyBullet;
        redcanShoot.shootSpeed = 3;
        redcanShoot.spawnSfx = Named<AudioClip>("redcan-shot");
        redcanShoot.isPlaySpawnSfx = true;

        // The explode ball must be built last, after explodeFx exists; BuildMain then hands it to
        // the hero's shooter.
        explodeBall = Solid("ExplodeBall", "Untagged", 0.2f);
        explodeBall.AddComponent<Rigidbody2D>();
        ExplodeBall ball = explodeBall.AddComponent<ExplodeBall>();
        ball.hitSfx = Named<AudioClip>("explode");
        ball.explodeFx = explodeFx;
    }

    /// <summary>
    /// Creates a blank asset that carries only its name.
    /// </summary>
    private static T Named<T>(string name) where T : Object, new() => new T { name = name };

    /// <summary>
    /// A null tag becomes "Untagged", and a null parent leaves the object at the root. Components
    /// added to an object made inactive are not awoken until it is activated.
    /// </summary>
    private static GameObject Make(string name, string tag = null, bool active = true, GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag ?? "Untagged" };
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, GameObject parent) => Make(name, null, true, parent).AddComponent<Text>();

    private static Image Icon(string name, Sprite sprite, GameObject parent)
    {
        Image image = Make(name, null, true, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    private static GameObject Solid(string name, string tag, float size)
    {
        GameObject go = Engine.Prefab(name);
        go.tag = tag;
        go.AddComponent<Renderer>();
        go.AddComponent<Collider2D>().size = new Vector2(size, size);
        return go;
    }

    /// <summary>
    /// A collider is added only when none exists, so a size already set by Solid wins over the size
    /// passed here.
    /// </summary>
    private static HPControl Unit(GameObject go, float size)
    {
        if (go.GetComponent<Collider2D>() == null)
        {
            go.AddComponent<Renderer>();
            go.AddComponent<Collider2D>().size = new Vector2(size, size);
        }
        HPControl hp = go.AddComponent<HPControl>();
        hp.isAttackable = true;
        hp.numTextCanva = numText;
        hp.hpTextCanva = hpText;
        return hp;
    }

    private static GameObject Enemy(string name, GameObject spawnFx)
    {
        GameObject go = Solid(name, "Enemy", 0.9f);
        Unit(go, 0.9f).enemySpawnFX = spawnFx;
        go.AddComponent<EnemyAttackPublic>();
        return go;
    }

    private static GameObject Bullet(string name, float destroyTimer, float size, GameObject hitFx)
    {
        GameObject go = Solid(name, "Bullets", size);
        go.AddComponent<Rigidbody2D>();
        BulletControl bullet = go.AddComponent<BulletControl>();
        bullet.destroyTimer = destroyTimer;
        bullet.isSpawnHitFx = true;
        bullet.hitFxGO = hitFx;
        // The clip names follow the prefab name, for example "HeroBullet-hit". Only the hero's
        // bullet plays its own shot sound, while enemy shots use the shooters' spawnSfx.
        bullet.hitSfx = Named<AudioClip>(name + "-hit");
        bullet.spawnSfx = Named<AudioClip>(name + "-shot");
        bullet.isPlayHitSound = true;
        bullet.isPlaySpawnSound = name == "HeroBullet";
        return go;
    }

    private static GameObject Effect(string name, bool expanding)
    {
        GameObject go = Engine.Prefab(name);
        EffectControl fx = go.AddComponent<EffectControl>();
        fx.fxAnimTime = 0.5f;
        fx.isExpanding = expanding;
        fx.expandTimes = 1;
        fx.expandSpeed = 0.05f;
        return go;
    }
}
