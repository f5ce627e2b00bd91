using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each animal and on the player, whose canTargetObjs holds the animals it can aim at.
/// </summary>
public class AnimalLevel : MonoBehaviour
{
	public List<GameObject> canTargetObjs = new List<GameObject>();
}
