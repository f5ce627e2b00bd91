/*
 * Moves the elephant. It patrols a looping set of waypoints with 5-second feeding pauses until the
 * shared MainGameInfo.isAttackElephant flag is raised, and then it chases the player instead.
 * OnCanAttack and OnCannotAttack raise and clear that flag and set charge or walking speed.
 * Whenever the player is within 20 units, play time drains and the damage label and blood effect
 * show.
 */
using UnityEngine;
using System.Collections;

public class ElephantController : MonoBehaviour
{
	public Transform[] target;
	public UILabel plusLabel;
	NavMeshAgent agent;
	public GameObject blood;

	GameObject player;
	int pos=0;

	void Start ()
	{
		player = GameObject.FindWithTag ("Player");
		agent = GetComponent <NavMeshAgent> ();
	}

	void Update ()
	{
		if (!MainGameInfo.isAttackElephant) {
			if (agent.speed != 0) {
				GetComponent <Animation> ().CrossFade ("walk");
			} else if (agent.speed == 0) {
				GetComponent <Animation> ().CrossFade ("idleEat");
			}
		}
			if (!MainGameInfo.isAttackElephant) {
				// A waypoint counts as reached only below 2 units; at exactly 2 the destination is
				// still set.
				if (Vector3.Distance (transform.position, target [pos].transform.position) >= 2f) {
					agent.SetDestination (target [pos].transform.position);
				} else if (Vector3.Distance (transform.position, target [pos].transform.position) <= 2f) {
					pos++;
					if (pos >= target.Length) {
						pos = 0;
					}

					if (!MainGameInfo.isAttackElephant) {
						agent.speed = 0f;
						StartCoroutine (Eat ());
					}

				}
			}else if (MainGameInfo.isAttackElephant) {
				agent.SetDestination (player.transform.position);
			}

		// This applies in every state, not only during a charge. It drains 4.8 per second, about
		// 0.08 per frame at 60 fps. Each in-range frame restarts the 2 s Attack display.
		if (Vector3.Distance (transform.position, player.transform.position) <= 20f) {
			// Attack is started by its string name so that StopCoroutine with the same name can
			// find and stop the copy already running.
			StopCoroutine ("Attack");
			StartCoroutine ("Attack");
			MainGameInfo.playTime -= 4.8f * Time.deltaTime;
		}
			
	}

	IEnumerator Attack(){
		plusLabel.text = "-10'S";
		plusLabel.gameObject.SetActive (true);
		blood.SetActive (true);
		yield return new WaitForSeconds (2f);
		plusLabel.gameObject.SetActive (false);
		blood.SetActive (false);
	}

	IEnumerator Eat()
	{
		yield return new WaitForSeconds (5f);
		agent.speed = 5;
	}

	public void OnAttackTarget(){

	}

	public void OnFoundEnemy()
	{
		
	}

	public void OnSaveEnemy()
	{
		
	}

	public void OnCanAttack()
	{
		// The flag is static on MainGameInfo, so it is shared state, and setting it also stops
		// patrolling and feeding in Update.
		MainGameInfo.isAttackElephant = true;
		agent.speed = 15f;
		transform.LookAt (player.transform.position);
		GetComponent <Animation> ().CrossFade ("ambleTuskAttack");
	}

	public void OnCannotAttack()
	{
		MainGameInfo.isAttackElephant = false;
		agent.speed = 5f;
		GetComponent <Animation> ().CrossFade ("walk");
	}

}
