using System.Linq;
using UnityEngine;

/// <summary>The engine's part, in code: lays out the scene that the scripts expect and runs its frames.</summary>
public static class Scene
{
	/// <summary>Empties the scene, resets MainGameInfo and makes the player, named and tagged "Player".</summary>
	public static GameObject Player(Vector3 at)
	{
		Engine.Reset();
		MainGameInfo.playTime = 0;
		MainGameInfo.isAttackElephant = false;
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<PlayerAction>();
		player.AddComponent<AnimalLevel>();
		player.transform.position = at;
		return player;
	}

	/// <summary>An animal at (0, 0, z), walking at 5 to waypoints at (x, 0, z), its label and sign ("sign" or "blood") hidden.</summary>
	public static T Animal<T>(float z, string sign, params float[] waypoints) where T : MonoBehaviour, new()
	{
		var body = new GameObject(typeof(T).Name) { transform = { position = new Vector3(0, 0, z) } };
		body.AddComponent<Animation>();
		body.AddComponent<NavMeshAgent>().speed = 5;
		body.AddComponent<AnimalLevel>();
		var animal = body.AddComponent<T>();
		void Set(string field, object value) => typeof(T).GetField(field).SetValue(animal, value);
		Set("target", waypoints.Select(x => new GameObject("waypoint") { transform = { position = new Vector3(x, 0, z) } }.transform).ToArray());
		GameObject Hidden(string name) { var o = new GameObject(name); o.SetActive(false); return o; }
		Set("plusLabel", Hidden("label").AddComponent<UILabel>());
		Set(sign, Hidden(sign));
		return animal;
	}

	/// <summary>Runs frames of 1/60 s for the given time.</summary>
	public static void Run(float seconds)
	{
		for (int i = 0; i < System.Math.Round(seconds * 60); i++)
			Engine.Frame(1f / 60);
	}
}
