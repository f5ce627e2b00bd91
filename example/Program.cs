// Lays out the scene and runs it, making the calls of the game's other scripts; prints each step's result.
using System;
using System.Linq;
using UnityEngine;

// Scene.Player empties the scene and resets MainGameInfo, so the player has to be made before any
// animal.
var player = Scene.Player(new Vector3(0, 0, 100));
var grazer = Scene.Animal<AIController>(0, "sign", 10, 30);
var gazelle = Scene.Animal<GazelleController>(10, "sign", 10, 30);
var elephant = Scene.Animal<ElephantController>(40, "blood", 10, 30);
var animals = new MonoBehaviour[] { grazer, gazelle, elephant };
var clips = new[] { "walk", "idleEat", "galop", "death", "Walk", "Idle", "Run Fast", "Death", "ambleTuskAttack" };
var targets = player.GetComponent<AnimalLevel>().canTargetObjs;
targets.AddRange(animals.Select(a => a.gameObject));
// This is set after Scene.Player, which resets play time to 0, so later rewards and drains show
// against 45.
MainGameInfo.playTime = 45;

// Runs the frames first, then prints one line for each animal shown, giving the state those frames
// left.
void Step(string what, float seconds, params MonoBehaviour[] shown)
{
	Scene.Run(seconds);
	foreach (var a in shown) {
		dynamic d = a;
		// An elephant keeps its sign object in its blood field and prints "-" for health, so
		// dynamic reads whichever field the type has.
		var sign = a is ElephantController ? d.blood : d.sign;
		// FirstOrDefault takes the first name in clips that the Animation reports as playing.
		Console.WriteLine($"{what,-24} {a.GetType().Name,-19} at {a.transform.position,-19} {clips.FirstOrDefault(a.GetComponent<Animation>().IsPlaying),-15}"
			+ $" speed {a.GetComponent<NavMeshAgent>().speed,-2} health {(a is ElephantController ? "-" : d.health),-2} label {(d.plusLabel.gameObject.activeSelf ? d.plusLabel.text : "-"),-5}"
			+ $" {sign.name} {sign.activeSelf,-5} playTime {MainGameInfo.playTime:F1}{(a.gameObject.activeSelf ? "" : " inactive")}");
	}
}

Step("walking", 0.5f, animals);
// The times add up to 0.5 + 1.5 = 2 s, which at speed 5 from x 0 covers the 10 units to the first
// waypoint.
Step("at waypoint 1", 1.5f, animals);
Step("walking on after 5 s", 5.5f, animals);
Step("at the last waypoint", 4.5f, animals);
Step("back toward waypoint 1", 6, animals);

grazer.OnFoundEnemy();
gazelle.OnFoundEnemy();
Step("spotted, 3 s on", 3, grazer, gazelle);
grazer.OnSaveEnemy();
gazelle.OnSaveEnemy();
// Zero seconds runs no frame, so this line shows only what the calls themselves changed.
Step("safe again", 0, grazer, gazelle);

grazer.SetAcitveRadar(true);
Step("radar on", 0, grazer);
grazer.SetAcitveRadar(false);
Step("radar off", 0, grazer);
gazelle.MinusHealth();
Step("hit", 0, gazelle);
gazelle.Restore();
Step("restore", 0, gazelle);

elephant.OnCanAttack();
Console.WriteLine($"charge: facing {elephant.transform.forward}, player at {player.transform.position}");
Step("charge", 1, elephant);
elephant.OnCannotAttack();
Step("charge over", 2, elephant);
var at = elephant.transform.position;
// Puts the player 5 units ahead of the elephant along z.
player.transform.position = new Vector3(at.x, 0, at.z + 5);
Step("player near, 3 s", 3, elephant);
player.transform.position = new Vector3(0, 0, 100);
Step("player away, 1.5 s", 1.5f, elephant);
// The extra 0.6 s makes 2.1 s since the player moved away.
Step("player away, 2.1 s", 0.6f, elephant);

// The player aims at the grazer so that the line after the kill shows whether its death clears the
// target.
player.GetComponent<PlayerAction>().target = grazer.gameObject;
grazer.SetAcitveRadar(true);
for (int i = 0; i < 4; i++) {
	grazer.MinusHealth();
	Step("hit", 0, grazer);
}
Step("killed, 0.5 s", 0.5f, grazer);
Step("killed, 2.5 s", 2, grazer);
Console.WriteLine($"player's target {player.GetComponent<PlayerAction>().target?.name ?? "none"}, targets {targets.Count}, AnimalLevel on {grazer.GetComponent<AnimalLevel>().enabled}");
gazelle.MinusHealth();
gazelle.MinusHealth();
Step("killed, 2.5 s", 2.5f, gazelle);
Console.WriteLine($"Death clip speed {gazelle.GetComponent<Animation>()["Death"].speed}");
// 18.6 s on top of the earlier 2.5 s brings the gazelle to 21.1 s after its last hit, and the
// grazer to 23.6 s.
Step("20 s after the kills", 18.6f, grazer, gazelle);
