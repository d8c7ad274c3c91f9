/*
 * Routes a hit to the attached CharacterDamage, or for simple enemies raises the static OnHitted
 * event with the parent transform and hit-zone flags instead.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {

	public bool isHeadShot;
	public bool isBodyShot;
	public bool isSimpleEnemy;
	public CharacterDamage characterDamage;

	public Transform parent_;
	bool once;
	public delegate void Hitted(Transform parent_, bool isHeadShot, bool isBodyShot,Vector3 attackDir,Vector3 attackerPos);
	public static event Hitted OnHitted;


	public void ApplyDamage(float damage,Vector3 attackDir,Vector3 attackerPos, Transform attacker,bool isPlayer,bool isExplosion, Rigidbody hitBody = null, float bodyForce = 0){
		if (!isSimpleEnemy) {
			// The zone flags are set first so the ApplyDamage call below can read which zone was
			// struck.
			characterDamage.SetVariables (this.isHeadShot, this.isBodyShot);
			characterDamage.ApplyDamage (damage, attackDir, attackerPos, attacker, isPlayer, isExplosion, hitBody, bodyForce);
		} 
		else {
			// With no subscribers the event is null, and invoking it would throw.
			if (OnHitted != null)
				DamageManager.OnHitted (parent_, isHeadShot, isBodyShot,attackDir,attackerPos);
		}
	}

}
