/*
 * Checks each job by its visible effects. xUnit makes a new JobTests for every test, so the
 * constructor's Build gives each test a fresh scene, and its one frame has already run Awake and
 * Start. Tests then move the player, call the scripts' entry points and step time with Host.Frame
 * or Host.Run. They read results from Level's fields, Host.objects and stub counters such as
 * AudioSource.plays. All this state is static and Host.Reset clears it, so the tests rely on xUnit
 * running one class's tests one at a time by default.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Level;

/// <summary>The jobs and their branches, in the start's scene after the frame that wakes it.</summary>
public class JobTests
{
    public JobTests()
    {
        Build();
        Host.Frame();
    }

    static int Count(string name) => Host.objects.Count(g => g.name == name);

    void MovePlayer(float x, float y) => player.transform.position = new Vector2(x, y);

    [Fact]
    public void PlaysStopsAndRelevelsANamedSoundAndWarnsOfAnUnknownOne()
    {
        AudioSource music = Source("music");
        Assert.NotSame(music, Source("step"));
        audio.Play("music");
        Assert.True(music.isPlaying && music.loop);
        // 0.76 to 0.84 is 0.8 × (1 ± 0.05), and 0.95 to 1.05 is 1 ± 0.05: half of the 0.1 variance
        // from Build on either side.
        Assert.InRange(music.volume, 0.76f, 0.84f);
        Assert.InRange(music.pitch, 0.95f, 1.05f);
        audio.SetVolume("music", 0.3f);
        Assert.Equal(0.3f, music.volume);
        audio.StopPlaying("music");
        Assert.False(music.isPlaying);

        audio.Play("nope");
        audio.PlayFromSource("nope", audio.transform);
        audio.StopPlaying("nope");
        audio.SetVolume("nope", 0);
        player.PlayAudio("nope");
        // Build emptied the list, so it holds only these five calls' warnings, the last one coming
        // from PlayAudio.
        Assert.Equal(Enumerable.Repeat("Sound: nope not found!", 5), Debug.warnings);
        Assert.DoesNotContain(audio.sounds, s => s.source.isPlaying);
    }

    [Theory]
    [InlineData(2, 0.8f)]
    [InlineData(10, 0.3f)]
    [InlineData(20, 0)]
    public void PositionalSoundFallsOffLinearlyWith2DDistance(float distance, float volume)
    {
        var speaker = new GameObject("Speaker");
        // The z offset is left out of the 2D distance. With minDist 5 and maxDist 15, a distance
        // of 2 is inside the near limit and 20 is past the far one.
        speaker.transform.position = player.transform.position + new Vector3(distance, 0, 30);
        speaker.PlayAudio("step", speaker.transform);
        Assert.InRange(Source("step").volume, volume - 0.04f, volume + 0.04f);
        Assert.Equal(1, Source("step").plays);
    }

    [Fact]
    public void SlidersSetTheMixersExposedLevels()
    {
        audio.UpdateMasterVolume(0.5f);
        audio.UpdateMusicVolume(0.5f);
        audio.UpdateSoundVolume(1);
        // Mathf.Log is the natural log, so the expected Master level is 20 · ln 0.5 ≈ −13.86.
        // Music is expected 10 below that, and Sounds at 7 for slider 1.
        float db = 20 * Mathf.Log(0.5f);
        foreach (var (name, level) in new[] { ("Master", db), ("Music", db - 10), ("Sounds", 7f) })
        {
            Assert.True(audio.mixerGroup.audioMixer.GetFloat(name, out float value));
            Assert.Equal(level, value, 4);
        }
    }

    [Fact]
    public void AnyObjectPlaysAnActorsTalkSoundThroughTheObjectTaggedAudioM()
    {
        block.gameObject.PlayAudio(actor.talkSound);
        Assert.True(Source("talk").isPlaying);
        Assert.Equal("AudioM", Source("talk").gameObject.tag);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EnemyFlashesWhenHitAndDiesOnlyAtZeroHealth(bool slime)
    {
        Enemy enemy = slime ? Object.Instantiate(spawner.enemy, new Vector3(0, -40, 0), Quaternion.identity).GetComponent<Enemy>() : bat;
        Host.Frame();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        SpriteRenderer sprite = enemy.GetComponent<SpriteRenderer>();
        enemy.Damage(enemy.maxHealth - 0.5f);
        Assert.Equal(2, sprite.material.GetFloat("FlashTime"));
        Host.Run(0.16f);
        Assert.Equal((0f, true), (sprite.material.GetFloat("FlashTime"), body.simulated));

        enemy.Damage(0.5f);
        // At zero health the sprite's enabled flag equals slime: the bat's sprite is hidden and
        // the slime's stays shown. Only the bat has an Animator and a ParticleSystem, so the
        // slime's null anim makes the next check false.
        Assert.Equal((false, 2, 1, slime), (body.simulated, Source("enemy hit").plays, Source("death").plays, sprite.enabled));
        Assert.Equal(!slime, enemy.anim?.GetBool("death") == true && enemy.bodyParticle.plays == 1);
        // The enemy should be gone between deathLength − 0.1 and deathLength + 0.02 after the
        // fatal hit: 0.9 to 1.02 s for the bat, 0.4 to 0.52 s for the slime.
        Host.Run(enemy.deathLength - 0.1f);
        Assert.True(enemy.gameObject);
        Host.Run(0.12f);
        Assert.False(enemy.gameObject);
    }

    [Fact]
    public void BlockCracksOnEachHitAndLosesItsArtOnTheLast()
    {
        block.getHit();
        block.getHit();
        Assert.Same(block.crackedSprite, block.art.GetComponent<SpriteRenderer>().sprite);
        block.getHit();
        Assert.Equal((false, true), ((bool)block.art, (bool)block.gameObject));
        Assert.Equal((2, 3, 3), (block.anim.parameters["shake"], block.breakParticles.plays, Source("break").plays));
    }

    [Fact]
    public void TurretFiresOnlyWhileThePlayerIsInRange()
    {
        // With speed 0 the bullets stay put and can be counted. With the turret at x 20 and range
        // 8, x 29 is 9 away and x 27 is 7.
        turret.bullet.GetComponent<BulletScript>().speed = 0;
        MovePlayer(29, 0);
        Host.Run(1);
        Assert.Equal(0, Count("Bullet(Clone)"));
        MovePlayer(27, 0);
        Host.Run(1.1f);
        Assert.Equal(2, Count("Bullet(Clone)"));
        Assert.Equal(turret.shootPoint.position, Host.objects.Last().transform.position);
    }

    [Theory]
    [InlineData("Player", 0.1f, 0.2f)]
    [InlineData("Level", 0.1f, 0.2f)]
    [InlineData("Untagged", 3.9f, 4.02f)]
    public void BulletFliesAtWhereThePlayerWasUntilItTouchesPlayerOrLevelOrExpires(string tag, float alive, float gone)
    {
        MovePlayer(3, 4);
        var thing = new GameObject("Thing") { tag = tag };
        thing.AddComponent<Collider2D>();
        thing.transform.position = new Vector2(1.5f, 2);
        // The bullet aims at the player at (3, 4): 10 × (3, 4) / 5 = (6, 8), and moving the player
        // afterwards leaves that velocity unchanged. −36.87 is the 53.13° direction of (3, 4)
        // minus 90.
        GameObject bullet = Object.Instantiate(turret.bullet, new Vector3(0, 0, 0), Quaternion.identity);
        MovePlayer(-3, 4);
        Assert.Equal(new Vector2(6, 8), bullet.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(-36.87f, bullet.transform.rotation.eulerAngles.z, 2);
        // The 1×1 box at (1.5, 2) and the 0.2 bullet touch once x ≥ 0.9 and y ≥ 1.4. At (0.12,
        // 0.16) per frame that happens in frame 9, at t = 0.18, so a Player or Level tag removes
        // the bullet between 0.1 and 0.2 s. An untagged box leaves it to expire.
        Host.Run(alive);
        Assert.True(bullet);
        Host.Run(gone - alive);
        Assert.False(bullet);
    }

    [Fact]
    public void SpawnerSpawnsOnlyWhileThePlayerIsInRange()
    {
        // The spawner is at x 40 with range 8, so x 49 is 9 away and x 47 is 7.
        MovePlayer(49, 0);
        Host.Run(3);
        Assert.Equal(0, Count("Slime(Clone)"));
        MovePlayer(47, 0);
        Host.Run(2.1f);
        Assert.Equal((true, 0), (spawner.anim.GetBool("spawn"), Count("Slime(Clone)")));
        Host.Run(0.4f);
        Assert.False(spawner.anim.GetBool("spawn"));
        Assert.Equal((1, spawner.position.position), (Count("Slime(Clone)"), Host.objects.Last().transform.position));
    }

    [Theory]
    [InlineData(6, true, -0.6f, 100, 0.001f)]
    [InlineData(2.5f, true, 0, 98, 0.001f)]
    [InlineData(1, true, 0.1f, 100, 0.001f)]
    [InlineData(12, true, 0, 98.4f, 0.061f)]
    [InlineData(6, false, 0, 98.4f, 0.061f)]
    public void FollowerChasesBrakesBacksAwayOrWanders(float distance, bool playerActive, float vx, float vy, float jitter)
    {
        // The player stands distance to the bat's left: 6 is inside detect 8 and outside offset 3,
        // 2.5 and 1 are inside offset, and 12 is beyond detect. With acceleration 5 and a 0.02 s
        // frame, −0.6 equals 6 × 5 × 0.02 and 0.1 equals 5 × 0.02.
        MovePlayer(follow.transform.position.x - distance, follow.transform.position.y);
        player.SetActive(playerActive);
        follow.maxSpeed = 1000;
        follow.rb.velocity = new Vector2(0, 100);
        Host.Frame();
        Assert.InRange(follow.rb.velocity.x, vx - jitter, vx + jitter);
        Assert.InRange(follow.rb.velocity.y, vy - jitter, vy + jitter);
        Assert.Equal(vx < 0, follow.anim.GetBool("agro"));

        follow.maxSpeed = 1;
        Host.Frame();
        Assert.InRange(follow.rb.velocity.magnitude, 0, 1.0001f);
    }

    [Fact]
    public void WalkerTurnsAtTheLedgeAndAtTheWallAndWalksOnBothGroundLayers()
    {
        Rigidbody2D body = walker.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(-2, 0), body.velocity);
        // Within 3 s the walker reaches Ground's left end at −27 and turns, facing right with
        // scale x −1.
        Host.Run(3);
        Assert.Equal((new Vector2(2, 0), -1f), (body.velocity, walker.transform.localScale.x));
        Assert.InRange(walker.transform.position.x, -27, -26);
        Host.Run(4);
        Assert.Equal(new Vector2(2, 0), body.velocity);
        // Walking right at speed 2 for 4 s covers 8 units, and the next 1.2 s bring it to the wall
        // starting at x −16, where it turns back.
        Host.Run(1.2f);
        Assert.Equal((new Vector2(-2, 0), 1f), (body.velocity, walker.transform.localScale.x));
        walker.transform.position = new Vector2(0, 99);
        body.velocity = new Vector2(-2, -1);
        Host.Frame();
        Assert.Equal(new Vector2(2, -1), body.velocity);
    }

    [Fact]
    public void PointerLooksDownTenUnitsWhileHeldAndSnapsBackOnRelease()
    {
        pointer.lookDown(new InputAction.CallbackContext { performed = true });
        Host.Run(0.5f);
        Assert.InRange(pointer.transform.position.y, 44.9f, 45.3f);
        MovePlayer(5, 50);
        Host.Run(1.5f);
        Assert.Equal(5, pointer.transform.position.x);
        Assert.InRange(pointer.transform.position.y, 39.8f, 40);

        pointer.lookDown(new InputAction.CallbackContext { canceled = true });
        Host.Frame();
        Assert.Equal(player.transform.position, pointer.transform.position);
    }

    [Fact]
    public void EditorPassShowsTheDecorsVersionAndTheSelectedFollowersRanges()
    {
        Host.DrawGizmos(bat.gameObject);
        Assert.Same(decor.images[1], decor.sR.sprite);
        Assert.Null(bush.sR.sprite);
        Vector3 at = bat.transform.position;
        // Green at radius 8 is detectDistance and red at radius 3 is offsetDistance, both centred
        // on the bat.
        Assert.Equal(new[] { (Color.green, at, 8f), (Color.red, at, 3f) }, Gizmos.spheres);
    }
}
