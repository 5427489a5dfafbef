// The start: the host's part for Level's scene. It plays every job and prints what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using static Level;

Build();
// Each watch compares a key between frames and prints its text when the key changes. last starts
// null, so the first frame prints every watch.
var watches = new List<(Func<object> key, Func<string> text, object last)>();
// Objects present after Build count as born at time 0 and are never announced. The prefabs were
// already out of the scene by then.
var born = Host.objects.ToDictionary(g => g, g => 0f);

void Say(string text) => Console.WriteLine($"{Time.time,5:0.00}s {text}");
// With no key the text itself is compared, so any change in the printed values prints the line
// again.
void Watch(Func<string> text, Func<object> key = null) => watches.Add((key ?? text, text, null));
string Heard(string name) => $"'{name}' plays {Source(name).plays}, playing {Source(name).isPlaying}, volume {Source(name).volume:0.00}";
void Play(float seconds) => Host.Run(seconds, () =>
{
    // Objects missing from born are new since the last frame, such as clones or the Speaker.
    foreach (GameObject g in Host.objects.Except(born.Keys).ToList())
    {
        born[g] = Time.time;
        Say($"+ {g.name} at {g.transform.position}, velocity {g.GetComponent<Rigidbody2D>()?.velocity}, rotation {g.transform.rotation.eulerAngles.z:0}");
    }
    // Destroyed objects test false through Object's bool conversion. ToList is needed because
    // removing from born while walking its Keys would throw.
    foreach (GameObject g in born.Keys.Where(g => !g).ToList())
    {
        Say($"- {g.name} gone at {g.transform.position}, {Time.time - born[g]:0.00}s after it appeared");
        born.Remove(g);
    }
    for (int i = 0; i < watches.Count; i++)
    {
        var (key, text, last) = watches[i];
        object now = key();
        // Equals compares the boxed values, so a Vector2 or float key prints only when its value
        // really changes.
        if (!Equals(now, last)) Say(text());
        watches[i] = (key, text, now);
    }
});
void Move(float x, float y, float seconds)
{
    player.transform.position = new Vector2(x, y);
    Say($"player to {player.transform.position}");
    Play(seconds);
}

Watch(() => $"[1] {Heard("music")}, pitch {Source("music").pitch:0.00}, loop {Source("music").loop}");
Watch(() => $"[6] bat FlashTime {bat.GetComponent<SpriteRenderer>().material.GetFloat("FlashTime")}, death {bat.anim.GetBool("death")}, particles {bat.bodyParticle.plays}; {Heard("enemy hit")}; {Heard("death")}");
Watch(() => $"[7] block art {(block.art ? block.art.GetComponent<SpriteRenderer>().sprite.name : "destroyed")}, shakes {block.anim.parameters.GetValueOrDefault("shake")}, particles {block.breakParticles.plays}, {Heard("break")}, block there {(bool)block}");
Watch(() => $"[10] spawner 'spawn' {spawner.anim.GetBool("spawn")}");
Watch(() => $"[11] bat 'agro' {follow.anim.GetBool("agro")}");
Watch(() => $"[13] pointer at {pointer.transform.position}", () => pointer.rb.velocity);
Watch(() => $"[12] walker at {walker.transform.position}, ledge checker {walker.ledgeChecker.position}, velocity {walker.GetComponent<Rigidbody2D>().velocity}", () => walker.transform.localScale.x);
Play(0.02f);

Sound music = audio.sounds[0];
Say($"[1] music volume {music.volume}, pitch {music.pitch}, each ± {music.volumeVariance / 2:0%}");
// A frame after each call lets watch [1] print its effect. "nothing" is not a sound, so that call
// ends in a warning.
foreach (Action call in new Action[] { () => audio.Play("music"), () => audio.SetVolume("music", 0.3f), () => audio.StopPlaying("music"), () => audio.Play("nothing") })
{
    call();
    Play(0.02f);
}

var speaker = new GameObject("Speaker");
foreach (float distance in new[] { 2f, 10f, 20f })
{
    // The z offset of 9 does not count: the printed 2D distances are 2, 10 and 20, against minDist
    // 5 and maxDist 15.
    speaker.transform.position = player.transform.position + new Vector3(distance, 0, 9);
    speaker.PlayAudio("step", speaker.transform);
    Say($"[2] 2D distance {Vector2.Distance(speaker.transform.position, audio.listener.position)}, min {audio.minDist}, max {audio.maxDist}: {Heard("step")}");
}

audio.UpdateMasterVolume(0.5f);
audio.UpdateMusicVolume(0.5f);
audio.UpdateSoundVolume(0.8f);
foreach (string name in new[] { "Master", "Music", "Sounds" })
    Say($"[3] sliders {audio.masterVol}, {audio.musicVol}, {audio.soundVol}: '{name}' {(audio.mixerGroup.audioMixer.GetFloat(name, out float db) ? db : 0):0.00} dB");

block.gameObject.PlayAudio(actor.talkSound);
Say($"[4][5] Block asks for {actor.GetType().Name} {actor.actorName}'s sound: {Heard(actor.talkSound)} on {Source("talk").gameObject.tag}");
for (int i = 0; i < 3; i++)
{
    block.getHit();
    Play(0.1f);
}

Say($"[8] turret at {turret.transform.position}, range {turret.shootRange}; [9] Level ledge at {GameObject.FindGameObjectWithTag("Level").transform.position}");
// At (20, 7) the player is 7 above the turret, inside range 8, with the Level ledge at (20, 4) in
// between. At (24, 0) the player is 4 away with nothing in between.
Move(20, 7, 1.1f);
Move(24, 0, 1.1f);
Move(0, 50, 4);
Say($"[10] spawner at {spawner.transform.position}, range {spawner.spawnRange}");
// (44, 0) is 4 from the spawner at (40, 0), which is inside spawnRange 8.
Move(44, 0, 2.5f);
Move(0, 50, 2);

Say($"[11] detect {follow.detectDistance}, offset {follow.offsetDistance}, maxSpeed {follow.maxSpeed}");
// dx puts the player 7 (inside detect 8, outside offset 3), 0, 2.5 (inside offset) and 20 (beyond
// detect) to the bat's right, then on the bat while inactive. Each distance is measured from
// wherever the bat has moved to by then.
foreach (var (dx, active) in new[] { (7f, true), (0f, true), (2.5f, true), (20f, true), (0f, false) })
{
    player.SetActive(active);
    Move(bat.transform.position.x + dx, bat.transform.position.y, 0.5f);
    Say($"[11] player active {player.activeSelf}, {Vector2.Distance(bat.transform.position, player.transform.position):0.00} away: bat velocity {follow.rb.velocity}");
}
player.SetActive(true);

Host.DrawGizmos(bat.gameObject);
Say($"[14] Rock version {decor.version} shows {decor.sR.sprite.name}; Bush, one image, shows {bush.sR.sprite?.name ?? "none"}");
foreach (var (color, center, radius) in Gizmos.spheres)
    Say($"[15] bat selected: circle {color} at {center}, radius {radius}");

// The bat has maxHealth 3, so the third Damage(1) takes it to zero. The fourth hit goes to
// whichever object was added last.
foreach (Enemy enemy in new[] { bat, bat, bat, Host.objects.Last().GetComponent<Enemy>() })
{
    enemy.Damage(1);
    Say($"[6] {enemy.gameObject.name} hit: simulated {enemy.GetComponent<Rigidbody2D>().simulated}, shown {enemy.GetComponent<SpriteRenderer>().enabled}");
    Play(0.3f);
}

Move(0, 50, 1);
pointer.lookDown(new InputAction.CallbackContext { performed = true });
Move(3, 50, 2);
pointer.lookDown(new InputAction.CallbackContext { canceled = true });
Play(0.02f);
Say($"[13] released: pointer at {pointer.transform.position}");
