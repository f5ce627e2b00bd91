using UnityEngine;

/// <summary>
/// The player's script. target is the animal aimed at; a dying animal clears it.
/// </summary>
public class PlayerAction : MonoBehaviour
{
	public GameObject target;
}
