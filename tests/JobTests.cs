/*
 * Drives the game through whole scenes. Each test starts a scene with Game.Start, feeds timed
 * input lines to Game.Play (a key, a click, or "-" with a length in seconds) and reads object
 * state by name through GameObject.Find and the scripts' fields. The helpers below look objects up
 * again on every use, so a test sees whatever the current scene holds. References kept across a
 * load show which objects survive it, and the implicit bool conversion shows when the engine has
 * destroyed them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the design, through the example's scenes and input lines, then the rules that the jobs rest on
public class JobTests
{
    /// <summary>
    /// Looked up by name on each use, so it finds the player again after a scene load.
    /// </summary>
    private static GameObject Player => GameObject.Find("Player");

    private static PlayerHealth Health => Player.GetComponent<PlayerHealth>();

    private static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();

    /// <summary>
    /// The canvas manager's prompt line, where signs, chests and doors show their "Press ..."
    /// hints.
    /// </summary>
    private static string Said => CanvaManager.instance._textOCC.text;

    private static string Scene => SceneManager.GetActiveScene().name;

    private static Vector3 Place(string name, float x, float y)
    {
        return GameObject.Find(name).transform.position = new Vector3(x, y);
    }

    /// <summary>
    /// Level2 is entered from a running Level1, so the player, camera and canvas kept from Level1
    /// are there, as the door test shows. The short idle lets the loaded scene run before a test
    /// places anything.
    /// </summary>
    private static void StartLevel2()
    {
        Game.Start("Level1");
        SceneManager.LoadScene("Level2");
        Game.Play("- 0.04");
    }

    // 1
    [Fact]
    public void Menu_PlayFadesIntoLevel1_QuitEnds_PlayAgainFromExitMenu()
    {
        Game.Start("Menu");
        Game.Play("click PlayGame");
        // The fade flag is checked straight after the click, before the 1.3 s wait that lets the
        // fade finish and load Level1.
        Assert.True(GameObject.Find("Buttons").GetComponent<Animator>().GetBool("FadeIn"));
        Game.Play("- 1.3");
        Assert.Equal("Level1", Scene);

        Game.Start("Menu");
        Game.Play("click QuitGame");
        Assert.True(Engine.hasQuit);

        Game.Start("ExitMenu");
        Game.Play("click PlayAgain");
        Game.Play("- 1.3");
        Assert.Equal("Level1", Scene);
    }

    // 2
    [Fact]
    public void Running_ArrowsMoveThePlayerAndTurnHisSprite()
    {
        Game.Start("Level1");
        Game.Play("RightArrow 0.5");
        // From the spawn at x 0, half a second of running ends between 2 and 2.6, a range wide
        // enough to absorb frame timing.
        Assert.InRange(Player.transform.position.x, 2f, 2.6f);
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Game.Play("LeftArrow 0.2");
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void Jumping_SpaceJumpsFromTheGroundOnly()
    {
        Game.Start("Level1");
        Game.Play("Space 0.1");
        // Pressed on the ground, Space gives an upward speed above 2. Pressed again 0.1 s later in
        // mid-air it must not jump again, so gravity keeps lowering the speed below the value
        // recorded while rising.
        Assert.True(Body.velocity.y > 2f);
        Game.Play("- 0.1");
        float rising = Body.velocity.y;
        Game.Play("Space 0.1");
        Assert.True(Body.velocity.y < rising);
    }

    // 3
    [Fact]
    public void Ladder_UpClimbsWithoutGravity_ThePlatformLetsHimThroughThenHoldsHim()
    {
        Game.Start("Level1");
        BoxCollider2D platform = GameObject.Find("Platform").GetComponent<BoxCollider2D>();
        // At the foot of the ladder: climbing turns gravity off and makes the platform a trigger
        // so he can pass through it from below.
        Place("Player", 11f, 0.8f);
        Game.Play("UpArrow 0.5");
        Assert.Equal(0f, Body.gravityScale);
        Assert.InRange(Player.transform.position.y, 2.5f, 3.5f);
        Assert.True(platform.isTrigger);
        Game.Play("UpArrow 0.5");
        Game.Play("RightArrow 0.3");
        Game.Play("- 1");
        // The precision argument rounds both values to one decimal, so a landing at 4.76 passes
        // and one at 4.74 fails. Once he steps off the ladder above the platform, it turns solid
        // and holds him.
        Assert.Equal(4.8f, Player.transform.position.y, 1);
        Assert.False(platform.isTrigger);
    }

    [Fact]
    public void Ladder_ThePlatformIsSolidOnlyAboveItAndOffTheLadder()
    {
        Game.Start("Level1");
        BoxCollider2D platform = GameObject.Find("Platform").GetComponent<BoxCollider2D>();
        // Below the platform and off the ladder, the platform stays a trigger; on the ladder above
        // it, it also stays a trigger, so only standing above it off the ladder makes it solid.
        Place("Player", 13f, 0.8f);
        Game.Play("- 0.1");
        Assert.True(platform.isTrigger);
        Place("Player", 11f, 4.8f);
        Game.Play("- 0.1");
        Assert.True(platform.isTrigger);
        Assert.True(Player.GetComponent<PlayerController>()._isOnLadder);
    }

    // 4
    [Fact]
    public void Enemies_PatrolTheirWaypointsTurningAtEach_OrWalkAtThePlayer()
    {
        Game.Start("Level1");
        GameObject enemy = GameObject.Find("Enemy");
        SpriteRenderer sprite = enemy.GetComponent<SpriteRenderer>();
        Game.Play("- 1");
        // After 1 s the enemy is still on its first leg; by 1.3 s it has reached a waypoint and
        // flipped, and the next second takes it more than 1 unit to the right.
        Assert.False(sprite.flipX);
        Game.Play("- 0.3");
        Assert.True(sprite.flipX);
        float turnedAt = enemy.transform.position.x;
        Game.Play("- 1");
        Assert.True(enemy.transform.position.x > turnedAt + 1f);

        // With no waypoints left, the enemy walks at the player, who stands at the spawn well to
        // its left, so x falls by more than 1 in a second.
        enemy.GetComponent<EnemyController>()._waypoints = new Transform[0];
        float patrolledTo = enemy.transform.position.x;
        Game.Play("- 1");
        Assert.True(enemy.transform.position.x < patrolledTo - 1f);
        Assert.True(sprite.flipX);
    }

    // 5, and the arrow's aim far from the origin
    [Fact]
    public void ShootingEnemy_FacesThePlayerAndItsArrowsHitHim()
    {
        Game.Start("Level1");
        GameObject shooter = GameObject.Find("ShootingEnemy");
        // Shooter and player are placed far from the origin, with the player to the right. A scale
        // x of -1 shows the shooter turned toward him; one heart lost and no arrow left show that
        // an arrow hit and was removed.
        Place("ShootingEnemy", 46f, 1.5f);
        Place("Player", 49f, 0.8f);
        Game.Play("- 2.7");
        Assert.Equal(-1f, shooter.transform.localScale.x);
        Assert.Equal(2, Health._actualHealth);
        Assert.Null(GameObject.Find("Arrow(Clone)"));
    }

    [Fact]
    public void Arrows_GoOnLeavingTheShootersRange_OrAfterTheirDistance()
    {
        Game.Start("Level1");
        Game.Play("- 2.1");
        GameObject arrow = GameObject.Find("Arrow(Clone)");
        Game.Play("- 1.4");
        // The first arrow is held by reference, so once it is destroyed the implicit conversion
        // gives false even though the variable still points at it.
        Assert.False(arrow);

        // An 80 by 20 collider keeps the arrow inside the shooter's range, so it lasts until its
        // own distance runs out: still alive 2.8 s after being found, gone 0.3 s later.
        GameObject.Find("ShootingEnemy").GetComponent<BoxCollider2D>().size = new Vector2(80f, 20f);
        Game.Play("- 0.6");
        arrow = GameObject.Find("Arrow(Clone)");
        Game.Play("- 2.8");
        Assert.True(arrow);
        Game.Play("- 0.3");
        Assert.False(arrow);
    }

    // 6
    [Fact]
    public void HitByAnEnemy_AHeartLessPushedBackBlinkingAndInvincible()
    {
        Game.Start("Level1");
        Place("Player", 15.5f, 0.8f);
        Game.Play("- 0.6");
        Assert.Equal(2, Health._actualHealth);
        Assert.Null(GameObject.Find("Heart3"));
        Assert.True(Player.GetComponent<PlayerCollision>()._isInvincible);
        // Only the green channel is compared: red has none, while the default white has full
        // green.
        Assert.Equal(Color.red.g, Player.GetComponent<SpriteRenderer>().color.g);
        Game.Play("- 0.6");
        // The knockback carries him left from 15.5 to between 13.5 and 14.7, and control comes
        // back within 1.2 s of the hit.
        Assert.InRange(Player.transform.position.x, 13.5f, 14.7f);
        Assert.True(Player.GetComponent<PlayerController>()._canMove);

        Place("Player", GameObject.Find("Enemy").transform.position.x - 0.8f, 0.8f);
        Game.Play("- 0.1");
        // A touch while invincible costs nothing; after 2 more seconds invincibility has ended, so
        // the next touch takes a second heart, from 2 to 1.
        Assert.Equal(2, Health._actualHealth);
        Game.Play("- 2");
        Assert.False(Player.GetComponent<PlayerCollision>()._isInvincible);
        Place("Player", GameObject.Find("Enemy").transform.position.x - 0.8f, 0.8f);
        Game.Play("- 0.1");
        Assert.Equal(1, Health._actualHealth);
    }

    // 7
    [Fact]
    public void StompingAWeakSpot_ParticlesTheEnemyGoneThePlayerBounces()
    {
        Game.Start("Level1");
        GameObject enemy = GameObject.Find("Enemy");
        // Dropped from y 2 straight onto the enemy. After 0.2 s the enemy is still there and the
        // lowest point is recorded; 0.2 s later the enemy is gone, the player has bounced above
        // that point and no heart was lost.
        Place("Player", enemy.transform.position.x, 2f);
        Game.Play("- 0.2");
        Assert.True(enemy);
        float lowest = Player.transform.position.y;
        Game.Play("- 0.2");
        Assert.False(enemy);
        Assert.True(Player.transform.position.y > lowest);
        Assert.NotNull(GameObject.Find("Particles(Clone)"));
        Assert.Equal(3, Health._actualHealth);
    }

    // 8
    [Fact]
    public void Dying_FadeBackAtTheSpawnTheFirstDeathsTextsHeartsGivenBackOneByOne()
    {
        Game.Start("Level1");
        Text textWhenDie = CanvaManager.instance._textWhenDie.GetComponent<Text>();
        Place("Player", 20f, 0.8f);
        // Three points of damage empty all three hearts at once. The black fade is set by the same
        // call, before any frame runs.
        Health.TakeDamage(3);
        Assert.True(CanvaManager.instance._fadeSystem.GetBool("StayBlack"));
        Game.Play("- 1.3");
        Assert.Equal(0f, Player.transform.position.x, 1);
        Assert.Equal("You died !", textWhenDie.text);
        Assert.Null(GameObject.Find("Heart1"));
        // The death sequence runs on a timeline: the text clears 15.3 s after the damage, hearts
        // return one at a time at 17.4, 18.4 and 20.4 s, and the player can move only once all
        // three are back.
        Game.Play("- 14");
        Assert.Equal("", textWhenDie.text);
        Assert.False(Health._isDead);
        Game.Play("- 2.1");
        Assert.Equal(1, Health._actualHealth);
        Assert.False(Player.GetComponent<PlayerController>()._canMove);
        Game.Play("- 1");
        Assert.Equal(2, Health._actualHealth);
        Game.Play("- 2");
        Assert.Equal(3, Health._actualHealth);
        Assert.True(Player.GetComponent<PlayerController>()._canMove);
    }

    [Fact]
    public void Dying_TheSecondAndLaterDeathsSayOtherTexts()
    {
        Game.Start("Level1");
        Text textWhenDie = CanvaManager.instance._textWhenDie.GetComponent<Text>();
        Health.TakeDamage(3);
        // Waiting 21 s clears the whole 20.4 s recovery of the first death, so the next damage
        // starts a fresh death that the game counts as the second.
        Game.Play("- 21");
        Health.TakeDamage(3);
        Game.Play("- 1.3");
        Assert.Equal("You died AGAIN !", textWhenDie.text);
        Game.Play("- 20");
        Health.TakeDamage(3);
        Game.Play("- 1.3");
        Assert.Equal("...", textWhenDie.text);
    }

    // 9
    [Fact]
    public void FallingIntoTheDeathZone_FadeThenBackAtTheSpawn()
    {
        Game.Start("Level1");
        // Dropped over the death zone at x 31.5. After 1.2 s the fade-out has started, and one
        // second later he is back at the spawn standing on the ground, with all three hearts:
        // falling costs no heart.
        Place("Player", 31.5f, 2f);
        Game.Play("- 1.2");
        Assert.True(CanvaManager.instance._fadeSystem.GetBool("GoFadeOut"));
        Game.Play("- 1");
        Assert.Equal(0f, Player.transform.position.x, 1);
        Assert.InRange(Player.transform.position.y, 0.5f, 1f);
        Assert.Equal(3, Health._actualHealth);
    }

    // 10
    [Fact]
    public void Signs_PressEToRead_ThePanelShowsTheTextForItsTime_ThenReadAgain()
    {
        Game.Start("Level1");
        // Half a second of running from the spawn ends near x 2 to 2.6, within reach of the sign.
        Game.Play("RightArrow 0.5");
        Assert.Equal("Press E to read", Said);
        Game.Play("E 0.1");
        // Pressing E copies the sign's text into the info panel and clears the prompt; after 3 s
        // the panel has been destroyed.
        Assert.Equal(GameObject.Find("SignText").GetComponent<Text>().text, GameObject.Find("TextSignInfo").GetComponent<Text>().text);
        Assert.Equal("", Said);
        Game.Play("- 3");
        Assert.Null(GameObject.Find("PanelSignInfo"));
        // Running further right leaves the sign's range, so the prompt stays empty; coming back
        // left shows the "again" wording because the sign was read once.
        Game.Play("RightArrow 0.6");
        Assert.Equal("", Said);
        Game.Play("LeftArrow 0.4");
        Assert.Equal("Press E to read again", Said);
    }

    [Fact]
    public void PressingEOutOfRange_DoesNothing()
    {
        Game.Start("Level1");
        // At the spawn nothing is in reach: no panel or chest page opens, and no door changes the
        // scene.
        Game.Play("E 0.1");
        Assert.Null(GameObject.Find("PanelSignInfo"));
        Assert.Null(GameObject.Find("ShowInfo"));
        Assert.Equal("Level1", Scene);
    }

    // 11
    [Fact]
    public void Chests_PagesOfTextAndPicturesTurnedWithSpace_TheLastClosesItEmpty()
    {
        Game.Start("Level1");
        SpriteRenderer chest = GameObject.Find("Chest").GetComponent<SpriteRenderer>();
        Place("Player", 6f, 0.8f);
        Game.Play("- 0.1");
        Assert.Equal("Press E to open", Said);
        Game.Play("E 0.1");
        Image picture = GameObject.Find("ImageToShow").GetComponent<Image>();
        Text page = GameObject.Find("TextToShow").GetComponent<Text>();
        Assert.Equal("ChestOpen", chest.sprite.name);
        Assert.Equal("A map of the castle.", page.text);
        Assert.Equal("Map", picture.sprite.name);
        Assert.False(Player.GetComponent<PlayerController>()._canMove);
        // Each Space is followed by an idle tenth of a second before the page is checked. The last
        // page hides the picture with an alpha of 0 instead of a new sprite.
        Game.Play("Space 0.1");
        Game.Play("- 0.1");
        Assert.Equal("A rusty key.", page.text);
        Assert.Equal("Key", picture.sprite.name);
        Assert.Equal(1f, picture.color.a);
        Game.Play("Space 0.1");
        Game.Play("- 0.1");
        Assert.Equal("Nothing more.", page.text);
        Assert.Equal(0f, picture.color.a);
        Assert.Equal("Press Space to close", Said);
        // A third Space closes the chest: the page is destroyed, the sprite shows it empty and
        // movement comes back.
        Game.Play("Space 0.1");
        Game.Play("- 0.1");
        Assert.Null(GameObject.Find("ShowInfo"));
        Assert.Equal("ChestEmpty", chest.sprite.name);
        Assert.True(Player.GetComponent<PlayerController>()._canMove);
        Game.Play("LeftArrow 0.4");
        Game.Play("RightArrow 0.4");
        Assert.Equal("Press E to open again", Said);
    }

    // 12
    [Fact]
    public void Doors_PressEToEnter_TheNextSceneAtItsSpawn_PlayerCameraAndCanvasKeptTillExitMenu()
    {
        Game.Start("Level1");
        // Player, camera and canvas are held before the door, so Assert.Same proves the very same
        // objects carry into Level2.
        GameObject player = Player;
        GameObject camera = GameObject.Find("Main Camera");
        GameObject canvas = GameObject.Find("Canvas");
        Place("Player", 44f, 0.8f);
        Game.Play("- 0.1");
        Assert.Equal("Press E to enter", Said);
        Game.Play("E 0.1");
        Assert.True(GameObject.Find("Door").GetComponent<Animator>().GetBool("OpenDoor"));
        Game.Play("- 1.7");
        Assert.Equal("Level2", Scene);
        Assert.Same(player, Player);
        Assert.Same(camera, GameObject.Find("Main Camera"));
        Assert.Same(canvas, GameObject.Find("Canvas"));
        Assert.Equal(0f, player.transform.position.x, 1);

        // The Level2 door leads to ExitMenu. One idle step later all three held objects test
        // false, showing they are destroyed there rather than kept.
        Place("Player", 44f, 0.8f);
        Game.Play("- 0.1");
        Game.Play("E 0.1");
        Game.Play("- 1.7");
        Assert.Equal("ExitMenu", Scene);
        Game.Play("- 0.1");
        Assert.False(player);
        Assert.False(camera);
        Assert.False(canvas);
    }

    // 13
    [Fact]
    public void Camera_FollowsThePlayerWithinTheZones_InEveryLevel()
    {
        Game.Start("Level1");
        Transform camera = GameObject.Find("Main Camera").transform;
        Game.Play("LeftArrow 0.6");
        Game.Play("- 1");
        // Walking left from the spawn cannot pull the camera below x 0. Placed at x 9, the player
        // is followed within 1.5 s to x 9 and y 2.
        Assert.Equal(0f, camera.position.x, 1);
        Place("Player", 9f, 0.8f);
        Game.Play("- 1.5");
        Assert.Equal(9f, camera.position.x, 1);
        Assert.Equal(2f, camera.position.y, 1);

        // The camera's Transform is reused after the load because the camera is kept; in Level2 it
        // stops at x 40 while the player stands at 45.
        SceneManager.LoadScene("Level2");
        Game.Play("- 0.04");
        Place("Player", 45f, 0.8f);
        Game.Play("- 1.5");
        Assert.Equal(40f, camera.position.x, 1);
    }

    // 14
    [Fact]
    public void Boss_TheArenaRaisesTheWalls_StompsCostItsLivesAndChangeItsPhase_ThenItGoes()
    {
        StartLevel2();
        BossScript boss = GameObject.Find("Boss").GetComponent<BossScript>();
        CameraController camera = GameObject.Find("Main Camera").GetComponent<CameraController>();
        // Entering the arena at x 25: within 3.2 s both walls are raised, the jump force is 12,
        // the camera stops following and a fireball is out.
        Place("Player", 25f, 0.8f);
        Game.Play("- 3.2");
        Assert.NotNull(GameObject.Find("LeftWall"));
        Assert.NotNull(GameObject.Find("RightWall"));
        Assert.Equal(12f, Player.GetComponent<PlayerController>()._jumpForce);
        Assert.False(camera._canFollow);
        Assert.NotNull(GameObject.Find("Fireball(Clone)"));

        // Placed above the boss to stomp it. Each stomp costs a life and moves the phase on; the
        // phase numbers count from 1, so phase 2 shows the color at index 1. The player is thrown
        // back to about x 24.
        Place("Player", 34f, 2.2f);
        Game.Play("- 1.1");
        Assert.Equal(2, boss._health);
        Assert.Equal(24f, Player.transform.position.x, 1);
        Assert.Equal(2, boss._phase);
        Assert.Equal(boss._colorPhase[1], boss._spriteRenderer.color);
        Place("Player", 34f, 2.2f);
        Game.Play("- 1.1");
        Assert.Equal(3, boss._phase);
        Assert.Equal(boss._colorPhase[2], boss._spriteRenderer.color);
        Place("Player", 34f, 2.2f);
        Game.Play("- 0.2");
        // The third stomp kills the boss. Within a second it shrinks below 0.6 and the arena is
        // undone; 3.5 s later it is destroyed and the camera follows again.
        Assert.True(boss._bossIsDead);
        Game.Play("- 1");
        Assert.True(boss.transform.localScale.x < 0.6f);
        Assert.Null(GameObject.Find("LeftWall"));
        Assert.Equal(7f, Player.GetComponent<PlayerController>()._jumpForce);
        Game.Play("- 3.5");
        Assert.False(boss);
        Assert.True(camera._canFollow);
    }

    [Fact]
    public void Boss_SteppingOutOfTheArenaAndBackIn_StillOnePhaseAtATime()
    {
        StartLevel2();
        Place("Player", 25f, 0.8f);
        Game.Play("- 0.5");
        Place("Player", 15f, 0.8f);
        Game.Play("- 1");
        Place("Player", 25f, 0.8f);
        Game.Play("- 0.5");
        Place("Player", 5f, 0.8f);
        Game.Play("- 8.2");
        // After entering twice with short stays and then waiting outside, exactly one child sits
        // under Enemies. Re-entering did not start a second run of the first phase. Cast uses the
        // Transform's enumeration of its children.
        Assert.Equal("Enemy(Clone)", Assert.Single(GameObject.Find("Enemies").transform.Cast<Transform>()).gameObject.name);
    }

    [Fact]
    public void Boss_SendsEnemiesThenShootersPhaseAfterPhase_ThePlayersDeathResetsIt()
    {
        StartLevel2();
        BossScript boss = GameObject.Find("Boss").GetComponent<BossScript>();
        Place("Player", 25f, 0.8f);
        Game.Play("- 3.2");
        Place("Player", 34f, 2.2f);
        Game.Play("- 1.1");
        // Standing outside the arena at x 55 for 6.2 s in phase 2, the boss sends both an enemy
        // and a shooter, and the shooter is put under Enemies.
        Place("Player", 55f, 0.8f);
        Game.Play("- 6.2");
        Assert.NotNull(GameObject.Find("Enemy(Clone)"));
        Assert.Same(GameObject.Find("Enemies").transform, GameObject.Find("Shooter(Clone)").transform.parent);
        Assert.Equal(2, boss._phase);

        // The player's death puts the boss back at full lives and phase 1 and removes the enemies
        // it sent.
        Health.TakeDamage(3);
        Game.Play("- 0.1");
        Assert.Equal(3, boss._health);
        Assert.Equal(1, boss._phase);
        Assert.Null(GameObject.Find("Enemy(Clone)"));
        Assert.Null(GameObject.Find("Shooter(Clone)"));
    }
}
