/*
 * Drives a flying enemy toward the player and through its attack, using coroutines that
 * startMovement starts by name. These share fields such as currentDistance, backsign,
 * movementSpeed and dragonStopDistance. On the straight path, one coroutine steps the dragon
 * forward each frame while distanceCoroutine watches the range; at jumpDistance a LeanTween lunge
 * begins and attackDistance handles the hit, followed by either a return loop or a climb away. The
 * kill-shot path closes in, slows game time and deals a fatal hit. Awake must run first, because
 * it caches the player and the base speed.
 */
using UnityEngine;
using System.Collections;

public class DragonMovement : MonoBehaviour {

	private GameObject player;

	public BaseSharkScript baseShark;

	public GameObject DragonFire;

	public enum MovementType {
		Straight,
		StraightToLeft,
		StraightToRight,
		Dragon_Circle,
		UpDown,
		LeftRight,
		DragonRotate
	}
	public MovementType Movement;
	
	public float movementSpeed;
	public float hitDamage;
	public float attackTime;
	public float circleSpeed;
	public float dragonStopDistance;
	public float jumpDistance;
	public float returnDistnace;
	
	public float upDownOffset;
	public float upDownTime;
	public float leftRightOffset;
	public float leftRightTime;
	
	private int movementId;
	
	private float currentDistance;
	
	private bool hasRotated;
	
	
	public Vector3 axis = Vector3.up;
	public float radius = 2.0f;
	public float radiusSpeed = 0.5f;
	public float rotationSpeed = 30.0f;
	
	/// <summary>
	/// Multiplies every forward step: 1 moves the dragon the way it faces, and -1 moves it
	/// backwards without turning it.
	/// </summary>
	private float backsign = 1f;
	
	private int startShots;
	
	private bool killShot = false;
	
	private float attackAnimDelay1Front = 0.8f;
	private float attackAnimDelay2Front =0.8f;
	private float attackAnimDelay3Front = 0.5f;
	private float attackAnimDelay1Back = 1.25f;
	private float attackAnimDelay2Back = 1.25f;
	private float attackAnimDelay3Back = 0.5f;

	private float killshotDistance = 13f;
	private float killshotAttackTime = 7;
	
	private Transform center;

	public Vector3 desiredPosition;
	public bool canFire;
	private bool hasHit;
	public bool canReturn;
	private	float baseSpeed;
	public float attackDelay;

	private float currentDelayFront;
	private float currentDelayBack;
	PlayerScript playerScript;
	
	void Awake () {
		int rand = Random.Range (0, 1);
		Debug.Log ("Random" + rand);
		if (rand == 0) {
			canReturn = true;	
		} else {
			canReturn = false;
		}
		player = Methods.getPlayer();
		playerScript = player.GetComponent<PlayerScript>();
		center = player.transform;
		// Kept so startMovement can restore the speed after attackDistance sets it to zero or to
		// 70%.
		baseSpeed = movementSpeed;
		// setDelays runs only here, before startMovement can set killShot, so an Attack1 dragon
		// takes the 0.5 s pair rather than the attackAnimDelay1 values.
		setDelays();
	}
	
	public void startMovement(bool ksParam) {
		backsign = 1f;
		movementSpeed = baseSpeed;
		if(ksParam) {
			killShot = true;
			StartCoroutine("KillshotCoroutine");
			return;
		}


		switch(Movement) {
			case MovementType.Straight:
				StartCoroutine("straightCoroutine");
				break;
			case MovementType.StraightToLeft:
				StartCoroutine("straightToLeftCoroutine");
				break;
			case MovementType.StraightToRight:
				StartCoroutine("straightToRightCoroutine");
				break;
			case MovementType.Dragon_Circle:
				StartCoroutine("circleCoroutine");
				break;
			case MovementType.UpDown:
				StartCoroutine("upDownCoroutine");
				break;
			case MovementType.LeftRight:
				StartCoroutine("leftRightCoroutine");
				break;
			case MovementType.DragonRotate:
				StartCoroutine("dragonCircleCoroutine");
				break;
			default:
				break;
		}
	}

	private void setDelays() {
		switch (baseShark.anim.attackType) {
			case SnakeAnimator.AttackType.Attack1:
					if(!IsKillShot) {
						currentDelayFront = 0.5f;
						currentDelayBack = 0.5f;
					} else {
						currentDelayFront = attackAnimDelay1Front;
						currentDelayBack = attackAnimDelay1Back;
					}
					break;
			case SnakeAnimator.AttackType.Attack2:
					currentDelayFront = attackAnimDelay2Front;
					currentDelayBack = attackAnimDelay2Back;
					break;
			case SnakeAnimator.AttackType.Attack3:
					currentDelayFront = attackAnimDelay3Front;
					currentDelayBack = attackAnimDelay3Back;
					break;
		}

	}
	
	IEnumerator straightCoroutine() {
		customLookAt ();
		StartCoroutine("distanceCoroutine");
		baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM,true);
		// Loops until stopMovement. distanceCoroutine, started above, decides when the attack
		// begins, while this loop keeps stepping the dragon along transform.forward.
		while (true) {
			yield return new WaitForEndOfFrame();
			transform.position += transform.forward * movementSpeed * Time.deltaTime * backsign;
			yield return Methods._sync(this);
		}
	}
	
	IEnumerator KillshotCoroutine() {
		customLookAt ();
		currentDistance = Vector3.Distance (player.transform.position, transform.position);
		baseShark.anim.playAnimation (SnakeAnimator.AnimState.SWIM, true);
		while (currentDistance > jumpDistance) {
			yield return new WaitForEndOfFrame();
			currentDistance = Vector3.Distance(player.transform.position, transform.position);
			transform.position += transform.forward * movementSpeed * Time.deltaTime * backsign;
			yield return Methods._sync(this);
		}
		

		LeanTween.move (gameObject, player.transform.position, 2f).setEase(LeanTweenType.easeInSine);

		currentDistance = Vector3.Distance(player.transform.position, transform.position);
		while(currentDistance > killshotDistance) {
			yield return new WaitForEndOfFrame();
			currentDistance = Vector3.Distance(player.transform.position, transform.position);
		}
		if(currentDistance < killshotDistance) {
			Constants.isTutorialKillShot = false;
			baseShark.enableHeadcollider();
			Debug.Log ("Kill Shot");
			// Game time runs at a tenth of normal speed here. Waiting killshotAttackTime/10 = 0.7
			// scaled seconds therefore lasts about 7 real seconds before the fatal damage and the
			// return to normal speed.
			Time.timeScale = 0.1f;
			yield return new WaitForSeconds(killshotAttackTime/10);
			playerScript.setDamage(99999f, true);
			baseShark.targetSprite.SetActive(false);
			Time.timeScale = 1f;
		}
	}

	IEnumerator distanceCoroutine() {
		currentDistance = Vector3.Distance(player.transform.position, transform.position);
		while(currentDistance > jumpDistance) {
			yield return new WaitForEndOfFrame();
			currentDistance = Vector3.Distance(player.transform.position, transform.position);
			yield return Methods._sync(this);
		}
		Debug.Log ("CurrentDistance" + currentDistance);
		// The shared flag is read before attackDistance sets it. The first dragon to arrive can
		// return and strike again, while one that arrives during another's attack hits once and
		// then climbs away through goUpAgain.
		canReturn = !Constants.isSomeoneattacking;
		// The 2 second tween aims at the player's position at this moment, and the straight
		// movement loop keeps running alongside it.
		LeanTween.move(gameObject, player.transform.position, 2f).setEase(LeanTweenType.easeInSine);
		StartCoroutine("attackDistance");
	}
	
	IEnumerator attackDistance() {
		Constants.isSomeoneattacking = true;
		currentDistance = Vector3.Distance (player.transform.position, transform.position);
		// The first pass waits for the inspector value of dragonStopDistance; later passes,
		// started by reTreat, use 7.
		while(currentDistance > dragonStopDistance) {
			yield return new WaitForEndOfFrame();
			currentDistance = Vector3.Distance(player.transform.position, transform.position);
		}
		baseShark.anim.playAnimation(SnakeAnimator.AnimState.ATTACK, false);
		playerScript.setDamage(hitDamage, false);
		if(canFire) {
			DragonFire.SetActive(true);
		}

		yield return new WaitForSeconds(currentDelayFront);

		if(canReturn) {
			// Flipping backsign makes straightCoroutine carry the dragon backwards for the next 2
			// seconds. After that, a speed of zero holds it in place for attackDelay.
			backsign *= -1;
			baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);
			yield return new WaitForSeconds(2);
			movementSpeed = baseSpeed * 0;
			yield return new WaitForSeconds(attackDelay);
			if(canFire) {
				Debug.Break();
				DragonFire.SetActive(true);
			}
			playerScript.setDamage(hitDamage, false);
			// Turns forward again at 70% of base speed, and reTreat restarts attackDistance. A
			// returning dragon therefore keeps cycling through approach, hit and backing off until
			// stopMovement.
			backsign *= -1;
			movementSpeed = baseSpeed * 0.7f;
			reTreat();
		} else {
			DragonFire.SetActive (false);
			StartCoroutine("goUpAgain");
		}
		yield return new WaitForSeconds(currentDelayBack);

	}

	private void reTreat() {
		dragonStopDistance = 7f;
		StartCoroutine ("attackDistance");
	}
	
	IEnumerator goUpAgain() {
		yield return new WaitForSeconds(attackTime);
		LeanTween.moveY(gameObject, 50, 4);
		baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM,true);
	}
	
	void playerLookAt () {
		player.transform.LookAt (gameObject.transform.position);
		player.transform.eulerAngles = new Vector3 (0, player.transform.eulerAngles.y, 0);
	}
	
	private void customLookAt() {
		transform.LookAt(player.transform.position);
		// Zeroing pitch and roll keeps later forward steps horizontal even when the player is
		// above or below the dragon.
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}
	
	void calculateDistance () {
		currentDistance = Vector3.Distance (player.transform.position, transform.position);
	}
	
	public bool IsKillShot {
		get {return killShot;}
	}
	
	public void stopMovement() {
		baseShark.anim.anim.Stop();
		// Ends every coroutine this component started, including repeated attackDistance loops,
		// but not LeanTween tweens that are already running.
		StopAllCoroutines();
		CancelInvoke();
	}
}
