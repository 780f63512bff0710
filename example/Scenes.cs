/*
 * Builds in code every object each scene starts with, and fills the scripts' fields as an
 * inspector would. The engine runs one of these builders when a scene load finishes. Small helpers
 * do the placing: Make creates a named, tagged object, Solid and Trigger add box colliders, and
 * Art and Picture add a sprite or a UI image named after blank art. Enemies, shooters, arrows and
 * particles meant as templates are built inactive.
 */
using UnityEngine;
using UnityEngine.UI;

// The objects and field values that the Unity scenes hold, built in code. No art: sprites are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// Layer 8 marks what the player stands on; the player's ground mask, 1 &lt;&lt; 8 = 256,
    /// selects only this layer.
    /// </summary>
    private const int GroundLayer = 8;

    // Menu and ExitMenu: the buttons' script beside the fade
    public static void Menu()
    {
        // Game.Play sends menu clicks to the object it finds by the name Buttons, so that name
        // must stay.
        GameObject buttons = Make("Buttons", 0f, 0f, null, "FadeSystem");
        buttons.AddComponent<Animator>();
        buttons.AddComponent<ButtonScript>();
    }

    public static void Level1()
    {
        MakePlayer();
        MakeCamera();
        MakeCanvas();
        MakeLevel(50f, 50f);

        // The ground runs from x -5 to 30 (centre 12.5, width 35) and again from 33 to 50, its top
        // at y 0; the DeathZone, x 27.5 to 35.5 at y -4, lies under the gap.
        Solid(Make("Ground", 12.5f, -0.5f), 35f, 1f).gameObject.layer = GroundLayer;
        Solid(Make("Ground", 41.5f, -0.5f), 17f, 1f).gameObject.layer = GroundLayer;
        Trigger(Make("DeathZone", 31.5f, -4f), 8f, 1f).gameObject.AddComponent<DeathZone>();

        GameObject sign = Make("Sign", 3f, 0.5f);
        Trigger(sign, 2f, 2f);
        Art(sign, "Sign");
        sign.AddComponent<SignScript>();
        Make("SignText", 0f, 0.5f, sign.transform).AddComponent<Text>().text = "Arrows walk and climb, Space jumps, E reads and opens.";

        GameObject chest = Make("Chest", 7f, 0.5f);
        Trigger(chest, 2f, 2f);
        Art(chest, "Chest");
        ChestScript chestScript = chest.AddComponent<ChestScript>();
        chestScript._openChest = new Sprite { name = "ChestOpen" };
        chestScript._emptyChest = new Sprite { name = "ChestEmpty" };
        chestScript._allTextesToShow = new[] { "A map of the castle.", "A rusty key.", "Nothing more." };
        chestScript._allImagesToShow = new[] { new Sprite { name = "Map" }, new Sprite { name = "Key" } };

        // The ladder spans y 0 to 4 at x 11; the platform, x 10.5 to 13.5 with its top at y 4,
        // sits where the ladder ends, and MapOnTopLadder gets the platform's own solid collider.
        GameObject ladder = Make("Ladder", 11f, 2f);
        Trigger(ladder, 1f, 4f);
        Art(ladder, "Ladder");
        ladder.AddComponent<LadderScript>();
        GameObject platform = Make("Platform", 12f, 3.5f);
        platform.layer = GroundLayer;
        Art(platform, "Platform");
        platform.AddComponent<MapOnTopLadder>()._boxCollider2D = Solid(platform, 3f, 1f);

        GameObject enemy = MakeEnemy(17f, false);
        // The enemy starts at x 17, between waypoints at 15 and 21, all at y 0.25, where a
        // 0.5-high body rests on the ground.
        enemy.GetComponent<EnemyController>()._waypoints = new[] { Make("WaypointA", 15f, 0.25f).transform, Make("WaypointB", 21f, 0.25f).transform };

        // The trigger is the range: 12 by 4 around (26, 1.5) covers x 20 to 32 and y -0.5 to 3.5.
        MakeShooter("ShootingEnemy", 26f, 1.5f, 12f, 4f, false);
        MakeDoor(45f, "Level2");
    }

    public static void Level2()
    {
        MakeLevel(40f, 60f);
        // This ground runs from x -5 to 60, meeting the walls MakeLevel puts at both ends.
        Solid(Make("Ground", 27.5f, -0.5f), 65f, 1f).gameObject.layer = GroundLayer;

        GameObject bossZone = Make("BossZone", 30f, 3f, null, "BossZone");
        // The zone covers x 21 to 39 and y -1 to 7; the walls at 20.5 and 39.5, 1 wide and 8 high,
        // sit just outside it and are solid from the start.
        Trigger(bossZone, 18f, 8f);
        BossManager bossManager = bossZone.AddComponent<BossManager>();
        bossManager._leftWall = Make("LeftWall", 20.5f, 3f);
        bossManager._rightWall = Make("RightWall", 39.5f, 3f);
        foreach (GameObject wall in new[] { bossManager._leftWall, bossManager._rightWall })
        {
            Solid(wall, 1f, 8f);
            Art(wall, "Wall");
        }

        GameObject boss = Make("Boss", 34f, 0.8f, null, "Boss");
        bossManager._boss = boss;
        // A 2 by 1.6 body centred at y 0.8 rests on the ground's top at y 0.
        Solid(boss, 2f, 1.6f);
        BossScript bossScript = boss.AddComponent<BossScript>();
        bossScript._spriteRenderer = Art(boss, "Boss");
        bossScript._animator = boss.AddComponent<Animator>();
        bossScript._bossManager = bossManager;
        bossScript._colorPhase = new[] { Color.white, new Color(1f, 0.6f, 0f), Color.red };
        bossScript._particles = MakeParticles();
        bossScript._fireball = MakeArrow("Fireball", 2.5f, 20f);
        // The enemy and shooter built here are inactive templates at the origin; the enemy gets an
        // empty waypoint array rather than null.
        bossScript._enemy = MakeEnemy(0f, true);
        bossScript._enemy.GetComponent<EnemyController>()._waypoints = new Transform[0];
        bossScript._shooter = MakeShooter("Shooter", 0f, 0f, 24f, 10f, true);
        bossScript._spwanPoint = Make("EnemySpawn", 24f, 0.25f);
        bossScript._shooterSpwanPoint1 = Make("ShooterSpawn1", 23f, 2.5f);
        bossScript._shooterSpwanPoint2 = Make("ShooterSpawn2", 37f, 2.5f);
        bossScript._parentOfEnemies = Make("Enemies", 0f, 0f);
        // The boss's weak spot sits 0.95 above its centre, at y 1.75, and 0.3 thick spans 1.6 to
        // 1.9, meeting the body's top.
        WeakSpot weakSpot = MakeWeakSpot(boss, 0.95f, 1.6f, 0.3f);
        weakSpot._respawnPoint = new[] { Make("RespawnPoint1", 30f, 5f).transform, Make("RespawnPoint2", 24f, 1f).transform };

        MakeDoor(45f, "ExitMenu");
    }

    // Player, camera and canvas come with Level1 and stay across levels (DontDestroy)
    private static void MakePlayer()
    {
        // The player starts at (0, 1), where PlayerSpawn stands; its body reaches down to y 0.2,
        // and the ground check 0.8 below the centre, with radius 0.2, reaches y 0.
        GameObject player = Make("Player", 0f, 1f, null, "Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        Solid(player, 0.8f, 1.6f);
        SpriteRenderer sprite = Art(player, "Player");
        PlayerController controller = player.AddComponent<PlayerController>();
        controller._rigidbody = body;
        controller._spriteRenderer = sprite;
        controller._animator = player.AddComponent<Animator>();
        controller._groundCheck = Make("GroundCheck", 0f, -0.8f, player.transform).transform;
        controller._groundCheckRadius = 0.2f;
        controller._collisionLayer = 1 << GroundLayer;
        controller._jumpForce = 7f;
        Make("PlayerFeet", 0f, -0.7f, player.transform, "PlayerFeet");
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health._playerController = controller;
        PlayerCollision collision = player.AddComponent<PlayerCollision>();
        collision._playerHealth = health;
        collision._playerController = controller;
        collision._spriteRenderer = sprite;
        player.AddComponent<DontDestroy>();
    }

    private static void MakeCamera()
    {
        GameObject camera = Make("Main Camera", 0f, 2f, null, "MainCamera");
        camera.AddComponent<Camera>();
        CameraController controller = camera.AddComponent<CameraController>();
        controller._timeOffset = 0.2f;
        // One up and 10 back in z from the player; _cameraPosition and _cameraSize match the
        // BossZone's centre (30, 3) and height 8.
        controller._posOffset = new Vector3(0f, 1f, -10f);
        controller._cameraPosition = new Vector3(30f, 3f, -10f);
        controller._cameraSize = 8f;
        camera.AddComponent<DontDestroy>();
    }

    private static void MakeCanvas()
    {
        GameObject canvas = Make("Canvas", 0f, 0f);
        CanvaManager manager = canvas.AddComponent<CanvaManager>();
        canvas.AddComponent<DontDestroy>();
        manager._allHearts = Make("Hearts", 0f, 0f, canvas.transform);
        manager._heart1 = Picture(Make("Heart1", 0f, 0f, manager._allHearts.transform), "Heart");
        manager._heart2 = Picture(Make("Heart2", 1f, 0f, manager._allHearts.transform), "Heart");
        manager._heart3 = Picture(Make("Heart3", 2f, 0f, manager._allHearts.transform), "Heart");
        manager._fadeSystem = Make("FadeSystem", 0f, 0f, canvas.transform, "FadeSystem").AddComponent<Animator>();
        manager._showInfo = Make("ShowInfo", 0f, 0f, canvas.transform);
        // ShowInfo is switched off and both its images made transparent; ImageToShow starts with
        // no sprite at all.
        manager._showInfo.SetActive(false);
        manager._woodSign = Hidden(Picture(Make("WoodSign", 0f, 0f, manager._showInfo.transform), "WoodSign"));
        manager._imageToShow = Hidden(Picture(Make("ImageToShow", 0f, 1f, manager._showInfo.transform), null));
        manager._textToShow = Make("TextToShow", 0f, -1f, manager._showInfo.transform);
        manager._textToShow.AddComponent<Text>();
        manager._textOCC = Make("TextOCC", 0f, -3f, canvas.transform).AddComponent<Text>();
        manager._PanelSignInfo = Picture(Make("PanelSignInfo", 0f, 2f, canvas.transform), "Panel");
        Make("TextSignInfo", 0f, 0f, manager._PanelSignInfo.transform).AddComponent<Text>();
        manager._textWhenDie = Make("TextWhenDie", 0f, 0f, canvas.transform);
        manager._textWhenDie.AddComponent<Text>();
    }

    // The spawn, the zones that hold the camera back, and walls at both ends of the ground
    private static void MakeLevel(float right, float end)
    {
        // The walls cover x -6 to -5 and end to end + 1; the four zones are bare named objects
        // with no collider, RightZone at 50 in Level1 and at 40, the boss wall's outer edge, in
        // Level2.
        Solid(Make("Wall", -5.5f, 5f), 1f, 12f);
        Solid(Make("Wall", end + 0.5f, 5f), 1f, 12f);
        Make("PlayerSpawn", 0f, 1f, null, "PlayerSpawn").AddComponent<PlayerSpawn>();
        Make("LeftZone", 0f, 2f);
        Make("RightZone", right, 2f);
        Make("UpZone", 0f, 6f);
        Make("DownZone", 0f, 2f);
    }

    private static GameObject MakeEnemy(float x, bool prefab)
    {
        // The body, 1 by 0.5 centred at y 0.25, stands on y 0; with prefab true the whole enemy is
        // left inactive as a template.
        GameObject enemy = Make("Enemy", x, 0.25f, null, "Enemy");
        Solid(enemy, 1f, 0.5f);
        EnemyController controller = enemy.AddComponent<EnemyController>();
        controller._spriteRenderer = Art(enemy, "Enemy");
        controller._moveSpeed = 1.5f;
        // 0.35 above a centre at 0.25 puts the spot at y 0.6, spanning 0.5 to 0.7 across the
        // enemy's top edge.
        MakeWeakSpot(enemy, 0.35f, 0.8f, 0.2f);
        enemy.SetActive(!prefab);
        return enemy;
    }

    private static GameObject MakeShooter(string name, float x, float y, float rangeWidth, float rangeHeight, bool prefab)
    {
        // Tagged ShootingEnemy whatever its name; its only collider is the range trigger, so a
        // shooter has no solid body.
        GameObject shooter = Make(name, x, y, null, "ShootingEnemy");
        Trigger(shooter, rangeWidth, rangeHeight);
        Art(shooter, "Shooter");
        // Each shooter gets its own inactive arrow template, speed 5 and distance 15.
        shooter.AddComponent<ShootingEnemy>()._prefabArrow = MakeArrow("Arrow", 5f, 15f);
        MakeWeakSpot(shooter, 0.6f, 0.8f, 0.2f);
        shooter.SetActive(!prefab);
        return shooter;
    }

    // On top of the enemy: stomping it is what hurts the enemy
    private static WeakSpot MakeWeakSpot(GameObject enemy, float height, float width, float thickness)
    {
        // x is 0, so the spot is centred over its owner, and height counts from the owner's
        // centre.
        GameObject spot = Make("WeakSpot", 0f, height, enemy.transform);
        Trigger(spot, width, thickness);
        WeakSpot weakSpot = spot.AddComponent<WeakSpot>();
        weakSpot._enemy = enemy;
        weakSpot._particles = MakeParticles();
        return weakSpot;
    }

    // Arrow and fireball prefabs: a body with no gravity, so that they meet the player and leave the shooter's range
    private static GameObject MakeArrow(string name, float speed, float distance)
    {
        GameObject arrow = Make(name, 0f, 0f, null, "Arrow");
        Solid(arrow, 0.5f, 0.2f);
        arrow.AddComponent<Rigidbody2D>().gravityScale = 0f;
        Art(arrow, name);
        ArrowScript script = arrow.AddComponent<ArrowScript>();
        script._speed = speed;
        script._distanceBeforeDestroy = distance;
        arrow.SetActive(false);
        return arrow;
    }

    private static GameObject MakeParticles()
    {
        // Each call makes a separate inactive Particles object at the origin, one per weak spot
        // and one for the boss.
        GameObject particles = Make("Particles", 0f, 0f);
        Art(particles, "Particles");
        particles.SetActive(false);
        return particles;
    }

    private static void MakeDoor(float x, string sceneName)
    {
        GameObject door = Make("Door", x, 1f);
        Trigger(door, 2f, 2f);
        Art(door, "Door");
        Door script = door.AddComponent<Door>();
        script._openDoor = door.AddComponent<Animator>();
        // Level1's door is given Level2, Level2's door ExitMenu.
        script._sceneName = sceneName;
    }

    private static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        // x and y are offsets from the parent's position at build time, or world coordinates
        // without a parent; z is the parent's z, or 0.
        made.transform.position = (parent != null ? parent.position : Vector3.zero) + new Vector3(x, y);
        return made;
    }

    private static BoxCollider2D Solid(GameObject owner, float width, float height)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    private static BoxCollider2D Trigger(GameObject owner, float width, float height)
    {
        BoxCollider2D box = Solid(owner, width, height);
        box.isTrigger = true;
        return box;
    }

    private static SpriteRenderer Art(GameObject owner, string spriteName)
    {
        SpriteRenderer renderer = owner.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = spriteName };
        return renderer;
    }

    private static GameObject Picture(GameObject owner, string spriteName)
    {
        // A null name leaves the Image with no sprite.
        owner.AddComponent<Image>().sprite = spriteName == null ? null : new Sprite { name = spriteName };
        return owner;
    }

    private static GameObject Hidden(GameObject picture)
    {
        picture.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        return picture;
    }
}
