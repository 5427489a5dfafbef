/*
 * Builds the whole scene in code and keeps each part in a static field, which Program and JobTests
 * read after calling Build. Build starts with Host.Reset, so every call replaces the scene and
 * clears the clock, warnings and gizmo records. Make, Box, Foe and Decor are the small factories
 * that Build chains together. The bullet and the slime are set up like the rest and then taken out
 * of the scene with Host.Prefab, so only their Instantiate copies get frames.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>The one scene, built in code: every script with its parts, each standing apart.</summary>
public static class Level
{
    public static GameObject player;
    public static AudioManager audio;
    public static shoot turret;
    public static spawn spawner;
    public static Enemy bat;
    public static Follow follow;
    public static Wander walker;
    public static BreakableBlock block;
    public static CamPointer pointer;
    public static DecorObject decor, bush;
    public static Actor actor;

    public static void Build()
    {
        Host.Reset();
        player = Make("Player", 0, 50, "Player");
        // A 1×1 box with no Rigidbody2D still counts in Host.Colliders, so a trigger such as a
        // bullet can touch the player.
        player.AddComponent<Collider2D>();

        audio = Make("Audio Manager", 0, 0, "AudioM").AddComponent<AudioManager>();
        // The volume sliders write into this group's mixer, and every Sound below is given the
        // same group.
        audio.mixerGroup = new AudioMixerGroup { audioMixer = new AudioMixer() };
        (audio.listener, audio.minDist, audio.maxDist) = (player.transform, 5, 15);
        audio.sounds = Array.ConvertAll(new[] { "music", "enemy hit", "death", "break", "talk", "step" }, name => new Sound
        {
            name = name, clip = new AudioClip { name = name }, volume = 0.8f, volumeVariance = 0.1f,
            pitchVariance = 0.1f, loop = name == "music", mixerGroup = audio.mixerGroup
        });

        turret = Make("Turret", 20, 0).AddComponent<shoot>();
        turret.bullet = Make("Bullet", 0, 0);
        turret.bullet.AddComponent<Rigidbody2D>();
        // The bullet's box is the trigger side, because Host reports a touch only when one of the
        // pair is a trigger.
        Box(turret.bullet, 0.2f, 0.2f).isTrigger = true;
        turret.bullet.AddComponent<BulletScript>().speed = 10;
        Host.Prefab(turret.bullet);
        (turret.shootSpeed, turret.shootRange) = (0.5f, 8);
        // Make sets the parent first, so the world point (20, 1) is stored as local (0, 1) under
        // the turret at (20, 0).
        turret.shootPoint = Make("Shoot Point", 20, 1, parent: turret.transform).transform;
        Box(Make("Ledge", 20, 4, "Level"), 4, 1);

        spawner = Make("Spawner", 40, 0).AddComponent<spawn>();
        spawner.enemy = Foe("Slime", 0, 1, 0.5f).gameObject;
        Host.Prefab(spawner.enemy);
        (spawner.spawnSpeed, spawner.spawnRange) = (2, 8);
        spawner.anim = spawner.gameObject.AddComponent<Animator>();
        spawner.position = Make("Spawn Point", 41, 0, parent: spawner.transform).transform;

        bat = Foe("Bat", 60, 3, 1);
        bat.anim = bat.gameObject.AddComponent<Animator>();
        bat.bodyParticle = bat.gameObject.AddComponent<ParticleSystem>();
        follow = bat.gameObject.AddComponent<Follow>();
        (follow.rb, follow.anim) = (bat.GetComponent<Rigidbody2D>(), bat.anim);
        (follow.acceleration, follow.maxSpeed, follow.detectDistance, follow.offsetDistance) = (5, 4, 8, 3);

        // Ground (layer 8) spans x −27 to −21 and Platform (layer 9) spans −21 to −15. The Wall
        // (layer 9) covers x −16 to −15 and y 0.5 to 2.5.
        Box(Make("Ground", -24, 0, "Level", 8), 6, 1);
        Box(Make("Platform", -18, 0, "Level", 9), 6, 1);
        Box(Make("Wall", -15.5f, 1.5f, "Level", 9), 1, 2);
        walker = Make("Walker", -21, 1.2f).AddComponent<Wander>();
        // groundLayers on the next line holds the masks 1 << 8 = 256 and 1 << 9 = 512, one for
        // each ground layer.
        walker.gameObject.AddComponent<Rigidbody2D>();
        (walker.speed, walker.groundLayers) = (2, new LayerMask[] { 1 << 8, 1 << 9 });
        // Its local offset is (−0.6, −0.4). Transform scales local position by the parent's
        // localScale, so once the walker's scale x is −1 the checker sits 0.6 to its right
        // instead.
        walker.ledgeChecker = Make("Ledge Checker", -21.6f, 0.8f, parent: walker.transform).transform;

        block = Make("Block", 0, -20).AddComponent<BreakableBlock>();
        block.hitsToBreak = 3;
        block.art = Make("Block Art", 0, -20, parent: block.transform);
        block.art.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "block" };
        block.crackedSprite = new Sprite { name = "cracked block" };
        block.breakParticles = block.gameObject.AddComponent<ParticleSystem>();
        block.anim = block.gameObject.AddComponent<Animator>();

        pointer = Make("Cam Pointer", 0, 50).AddComponent<CamPointer>();
        (pointer.rb, pointer.speed, pointer.player) = (pointer.gameObject.AddComponent<Rigidbody2D>(), 2, player.transform);

        decor = Decor("Rock", "rock 1", "rock 2", "rock 3");
        decor.version = 2;
        bush = Decor("Bush", "bush");

        actor = ScriptableObject.CreateInstance<Actor>();
        (actor.actorName, actor.talkSound) = ("Guide", "talk");
    }

    /// <summary>
    /// Array.Find gives null for an unknown name, so reading .source then throws
    /// NullReferenceException.
    /// </summary>
    public static AudioSource Source(string name) => Array.Find(audio.sounds, s => s.name == name).source;

    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        // The parent must be set before the position, because the position setter converts against
        // the current parent. In the other order the world point would be stored as local, and the
        // parent's position would be added on top of it.
        g.transform.parent = parent;
        g.transform.position = new Vector2(x, y);
        return g;
    }

    static Collider2D Box(GameObject g, float width, float height)
    {
        Collider2D box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static Enemy Foe(string name, float x, int health, float deathLength)
    {
        Enemy foe = Make(name, x, 0).AddComponent<Enemy>();
        foe.gameObject.AddComponent<Rigidbody2D>();
        foe.gameObject.AddComponent<SpriteRenderer>();
        (foe.maxHealth, foe.deathLength, foe.deathNoise) = (health, deathLength, "death");
        return foe;
    }

    static DecorObject Decor(string name, params string[] images)
    {
        DecorObject decor = Make(name, 0, -30).AddComponent<DecorObject>();
        decor.images = Array.ConvertAll(images, image => new Sprite { name = image });
        (decor.version, decor.sR) = (1, decor.gameObject.AddComponent<SpriteRenderer>());
        return decor;
    }
}
