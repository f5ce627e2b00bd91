/*
 * Xunit tests that lay out animals with Scene, run frames and check what the game scripts leave
 * behind: agent speed, playing clip, health, labels, signs, activity, MainGameInfo and the
 * player's targets. Timed behaviour is pinned down by running to just before and just after a
 * moment.
 */
using UnityEngine;
using Xunit;
using static Scene;

// One class: the tests share static state, so they run one at a time.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from an emptied scene and a
	/// reset MainGameInfo, with the player 100 units off along x.
	/// </summary>
	readonly GameObject player = Player(X(100));

	static Vector3 X(float x) => new Vector3(x, 0, 0);

	static void Is(MonoBehaviour animal, float speed, string clip)
	{
		Assert.Equal(speed, animal.GetComponent<NavMeshAgent>().speed);
		Assert.True(animal.GetComponent<Animation>().IsPlaying(clip), clip);
	}

	[Fact]
	public void Patrol_stops_five_seconds_at_each_waypoint_and_wraps()
	{
		var grazer = Animal<AIController>(0, "sign", 10, 30);
		Run(0.5f);
		Is(grazer, 5, "walk");
		// At speed 5, arriving within 5 units, the grazer reaches x 5 at 1 s and idles until 6 s.
		// It reaches x 25 at 10 s, idles until 15 s, then heads back toward 10, so after 16.1 s x
		// is near 19.5.
		Run(5.4f);
		Is(grazer, 0, "idleEat");
		Run(0.2f);
		Is(grazer, 5, "walk");
		Run(10);
		Assert.InRange(grazer.transform.position.x, 19, 21);
	}

	[Fact]
	public void Patrol_arrives_within_5_units_for_the_grazer_and_2_for_gazelle_and_elephant()
	{
		var grazer = Animal<AIController>(0, "sign", 4);
		var gazelle = Animal<GazelleController>(0, "sign", 4);
		var elephant = Animal<ElephantController>(0, "blood", 4);
		// The grazer already counts as arrived at 4 units. The others must get within 2, reaching
		// x 2 after 0.4 s at speed 5, so they are idle by 0.55 s.
		Run(0.05f);
		Is(grazer, 0, "idleEat");
		Is(gazelle, 5, "Walk");
		Is(elephant, 5, "walk");
		Run(0.5f);
		Is(gazelle, 0, "Idle");
		Is(elephant, 0, "idleEat");
	}

	[Fact]
	public void Flight_runs_past_waypoints_and_walks_again_when_safe()
	{
		var grazer = Animal<AIController>(0, "sign", 10, 30);
		var gazelle = Animal<GazelleController>(0, "sign", 10, 30);
		Run(0.1f);
		grazer.OnFoundEnemy();
		gazelle.OnFoundEnemy();
		Run(1);
		Is(grazer, 15, "galop");
		Is(gazelle, 15, "Run Fast");
		grazer.OnSaveEnemy();
		gazelle.OnSaveEnemy();
		// No frame has run here, so OnSaveEnemy must reset the speed and clip itself.
		Is(grazer, 5, "walk");
		Is(gazelle, 5, "Walk");
	}

	[Fact]
	public void Radar_shows_and_hides_the_sign()
	{
		foreach (dynamic animal in new MonoBehaviour[] { Animal<AIController>(0, "sign", 10), Animal<GazelleController>(0, "sign", 10) }) {
			animal.SetAcitveRadar(true);
			Assert.True(animal.sign.activeSelf);
			animal.SetAcitveRadar(false);
			Assert.False(animal.sign.activeSelf);
		}
	}

	[Fact]
	public void Hits_take_20_down_to_0_and_restore_refills()
	{
		var grazer = Animal<AIController>(0, "sign", 10);
		var gazelle = Animal<GazelleController>(0, "sign", 10);
		// Starting from 60 and 40, the values Restore sets, each hit takes 20 and both then stay
		// at 0.
		foreach (var health in new[] { 40f, 20, 0, 0 }) {
			grazer.MinusHealth();
			gazelle.MinusHealth();
			Assert.Equal(health, grazer.health);
			Assert.Equal(System.Math.Max(0, health - 20), gazelle.health);
		}
		grazer.Restore();
		gazelle.Restore();
		Assert.Equal(60, grazer.health);
		Assert.Equal(40, gazelle.health);
	}

	[Fact]
	public void Death_rewards_play_time_clears_the_targets_and_deactivates_after_20s()
	{
		// Both graze at their first waypoint when they are killed.
		var grazer = Animal<AIController>(0, "sign", 4, 100);
		var gazelle = Animal<GazelleController>(0, "sign", 1, 100);
		player.GetComponent<PlayerAction>().target = gazelle.gameObject;
		player.GetComponent<AnimalLevel>().canTargetObjs.AddRange(new[] { grazer.gameObject, gazelle.gameObject });
		Run(0.1f);
		grazer.health = gazelle.health = 0;
		grazer.SetAcitveRadar(true);
		Run(0.5f);
		Assert.False(grazer.sign.activeSelf);
		Assert.True(grazer.plusLabel.gameObject.activeSelf);
		Assert.Equal("+15'S +10'S", grazer.plusLabel.text + " " + gazelle.plusLabel.text);
		Run(1.6f);
		Assert.False(grazer.plusLabel.gameObject.activeSelf);
		// Play time started at 0, so 25 is the two rewards of 15 and 10.
		Assert.Equal(25, MainGameInfo.playTime);
		Assert.Null(player.GetComponent<PlayerAction>().target);
		Assert.Empty(player.GetComponent<AnimalLevel>().canTargetObjs);
		Assert.False(grazer.GetComponent<AnimalLevel>().enabled);
		Assert.Equal(0.5f, gazelle.GetComponent<Animation>()["Death"].speed);
		// The clock reads 21.0 s after this run and 21.2 s after the next one, which brackets the
		// deactivation.
		Run(18.8f);
		Is(grazer, 0, "death");
		Is(gazelle, 0, "Death");
		// Neither animal moved, since each began within arrival range of its first waypoint, so
		// both x values stay 0.
		Assert.Equal(0, grazer.transform.position.x + gazelle.transform.position.x);
		Assert.True(gazelle.gameObject.activeSelf);
		Run(0.2f);
		Assert.False(grazer.gameObject.activeSelf || gazelle.gameObject.activeSelf);
	}

	[Fact]
	public void Death_leaves_play_time_at_most_50()
	{
		Animal<AIController>(0, "sign", 100).health = 0;
		MainGameInfo.playTime = 45;
		// 45 plus the grazer's 15 would be 60, but the check expects play time to stop at 50.
		Run(2.2f);
		Assert.Equal(50, MainGameInfo.playTime);
	}

	[Fact]
	public void Elephant_charges_the_player_and_patrols_again_when_it_cannot_attack()
	{
		var elephant = Animal<ElephantController>(0, "blood", -50);
		Run(0.1f);
		elephant.OnCanAttack();
		Assert.True(MainGameInfo.isAttackElephant);
		Assert.Equal(1, elephant.transform.forward.x, 3);
		// 0.1 s walking toward -50 at speed 5 takes x to -0.5, then 1 s charging at 15 along +x
		// gives 14.5.
		Run(1);
		Is(elephant, 15, "ambleTuskAttack");
		Assert.InRange(elephant.transform.position.x, 14, 15);
		elephant.OnCannotAttack();
		Assert.False(MainGameInfo.isAttackElephant);
		// Walking back toward -50 at speed 5 gives 14.5 - 5 = 9.5.
		Run(1);
		Is(elephant, 5, "walk");
		Assert.InRange(elephant.transform.position.x, 9, 10);
	}

	[Fact]
	public void Elephant_drains_play_time_and_shows_its_sign_only_within_20_units()
	{
		var elephant = Animal<ElephantController>(0, "blood", 100);
		elephant.GetComponent<NavMeshAgent>().speed = 0;
		MainGameInfo.playTime = 20;
		// 19 units from the elephant at x 0 is inside 20, while the 21 below is outside.
		player.transform.position = X(19);
		Run(3);
		Assert.Equal("-10'S", elephant.plusLabel.text);
		player.transform.position = X(21);
		Run(1.9f);
		Assert.Equal(5.6f, MainGameInfo.playTime, 2);
		Assert.True(elephant.plusLabel.gameObject.activeSelf && elephant.blood.activeSelf);
		// The player left range at 3 s, and the label and blood still show at 4.9 s but are gone
		// by 5.1 s.
		Run(0.2f);
		Assert.False(elephant.plusLabel.gameObject.activeSelf || elephant.blood.activeSelf);
	}
}
