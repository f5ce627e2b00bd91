/*
 * Controls a gazelle that loops through waypoints, pausing 5 seconds at each unless it is fleeing,
 * and switches between the Walk, Idle and Run Fast animations. OnFoundEnemy and OnSaveEnemy turn
 * fleeing on and off, and MinusHealth wounds it. At zero health a death sequence grants 10 seconds
 * of play time, clears the player's target and target list, and deactivates the gazelle after 20
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class GazelleController : MonoBehaviour
{
	public Transform[] target;
	public UILabel plusLabel;
	public GameObject sign;
	public bool isDead = false;
	public bool isRun = false;
	public float health = 40f;
	
	NavMeshAgent agent;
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
				ani.CrossFade ("Walk");
			} else if (agent.speed == 0) {
				ani.CrossFade ("Idle");
			}
		}
			
			if (Vector3.Distance (transform.position, target [pos].transform.position) >= 2f) {
				agent.SetDestination (target [pos].transform.position);
			} else if (Vector3.Distance (transform.position, target [pos].transform.position) <= 2f) {
				pos++;
				if(pos >= target.Length)
				{
					pos = 0;
				}

				if (isRun == false) {
					agent.speed = 0f;
					StartCoroutine (Eat ());
				}

			}
		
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
		ani.CrossFade ("Run Fast");

	}

	public void OnSaveEnemy()
	{
		isRun = false;
		agent.speed = 5f;
		ani.CrossFade ("Walk");

	}

	IEnumerator OnDead()
	{
		isDead = true;
		sign.SetActive (false);
		plusLabel.text = "+10'S";
		plusLabel.gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		plusLabel.gameObject.SetActive (false);
		MainGameInfo.playTime += 10;
		health = 40f;

		GameObject.Find("Player").GetComponent<PlayerAction>().target = null;

		transform.GetComponent<AnimalLevel>().enabled = false;

		// Removing index 0 once for each counted element empties the player's canTargetObjs list.
		int cnt = GameObject.Find ("Player").GetComponent<AnimalLevel> ().canTargetObjs.Count;

		if(cnt != 0)
		{
			for (int i = 0; i < cnt; i++) {
				GameObject.Find ("Player").GetComponent<AnimalLevel> ().canTargetObjs.RemoveAt (0);
			}
		}

		// Play time is capped at 50: for example, 45 plus 10 gives 55, which is set back to 50.
		if(MainGameInfo.playTime >= 50f)
		{
			MainGameInfo.playTime = 50f;
		}

		ani.CrossFade ("Death");
		// At half speed the Death clip takes twice its normal length to play.
		ani ["Death"].speed = 0.5f;
		agent.speed = 0f;
		yield return new WaitForSeconds (20f);
		gameObject.SetActive (false);
		isDead = false;
	}

	public void MinusHealth(){

		// With 40 health and 20 per hit, two calls reach 0 and the next Update starts OnDead.
		// Further calls only hold health at 0.
		if (health > 0) {
			health -= 20f;
		} else {
			health = 0;
		}
	}

	public void Restore(){

		health = 40f;
	}
}
