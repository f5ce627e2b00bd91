/*
 * Drives one huntable animal. It walks a looping list of waypoints on a NavMeshAgent and pauses 5
 * seconds at each one unless it is fleeing, with the walk, idle or gallop animation to match.
 * OnFoundEnemy and OnSaveEnemy switch fleeing on and off, and MinusHealth wounds it. At zero
 * health a death sequence adds play time, clears the player's targeting state and hides the animal
 * 20 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AIController : MonoBehaviour
{
	public Transform[] target;
	public UILabel plusLabel;
	public GameObject sign;
	public bool isRun = false;
	public bool isDead = false;
	public float health = 60f;
	
	NavMeshAgent agent;
	/// <summary>
	/// Index into target of the waypoint being walked to; it wraps back to 0 after the last one.
	/// </summary>
	int pos=0;
	Animation ani;

	void Start ()
	{
		ani = GetComponent <Animation> ();
		agent = GetComponent <NavMeshAgent> ();
	}

	void Update ()
	{
		if(!isRun && !isDead)
		{
			if (agent.speed != 0) {
				ani.CrossFade ("walk");
			} else if (agent.speed == 0) {
				ani.CrossFade ("idleEat");
			}
		}

		// A distance of exactly 5 takes this branch, so a waypoint only counts as reached below 5
		// units.
		if (Vector3.Distance (transform.position, target [pos].transform.position) >= 5f) {
			agent.SetDestination (target [pos].transform.position);
		} else if (Vector3.Distance (transform.position, target [pos].transform.position) <= 5f) {
				pos ++;
				if(pos >= target.Length)
				{
					pos = 0;
				}

			if (isRun == false) {
				agent.speed = 0f;
				StartCoroutine (Eat ());
			}
			
		}

		// OnDead sets isDead before its first wait, so only one death sequence starts. With 60
		// health and 20 per hit, the third MinusHealth call leads here.
		if (health <= 0 && !isDead) {
			StartCoroutine (OnDead ());
		}
	}

	IEnumerator Eat()
	{
		yield return new WaitForSeconds (5f);
		if (!isDead) agent.speed = 5;
	}

	public void OnAttackTarget(){
		
	}

	public void SetAcitveRadar(bool flag)
	{
		sign.SetActive (flag);
	}

	public void OnFoundEnemy()
	{
		isRun = true;
		agent.speed = 15f;
		ani.CrossFade ("galop");

	}

	public void OnSaveEnemy()
	{
		isRun = false;
		agent.speed = 5f;
		ani.CrossFade ("walk");

	}

	IEnumerator OnDead()
	{
		isDead = true;
		sign.SetActive (false);
		plusLabel.text = "+15'S";
		plusLabel.gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		plusLabel.gameObject.SetActive (false);
		MainGameInfo.playTime += 15;
		health = 60f;

		GameObject.Find("Player").GetComponent<PlayerAction>().target = null;

		transform.GetComponent<AnimalLevel>().enabled = false;

		int cnt = GameObject.Find ("Player").GetComponent<AnimalLevel> ().canTargetObjs.Count;

		if(cnt != 0)
		{
			for (int i = 0; i < cnt; i++) {
				GameObject.Find ("Player").GetComponent<AnimalLevel> ().canTargetObjs.RemoveAt (0);
			}
		}
		
		if(MainGameInfo.playTime >= 50f)
		{
			MainGameInfo.playTime = 50f;
		}

		ani.Play ("death");
		agent.speed = 0f;
		yield return new WaitForSeconds (20f);
		gameObject.SetActive (false);
		isDead = false;
	}

	public void MinusHealth(){

		if (health > 0) {
			health -= 20f;
		} else {
			health = 0;
		}
	}

	public void Restore(){

		health = 60f;
	}
}
