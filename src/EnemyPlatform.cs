/*
 * An enemy that carries rider enemies as children. It collects them at start, dies once all of
 * them are dead, and forwards melee attacks to the riders that are not ranged.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyPlatform : Enemy {

	List<Enemy> enemies;
	private LoopTranslate loopTranslate;

	public override void Start () {
		base.Start();
		animator = GetComponentInChildren<Animator>();
		lifeTime = 99999;
		enemies = new List<Enemy>();
		foreach ( Enemy rider in transform.GetComponentsInChildren<Enemy>() ) {
			// GetComponentsInChildren includes this object's own Enemy, so it is skipped.
			if ( rider == this ) continue;
			enemies.Add(rider);
			Animator anim = rider.GetComponentInChildren<Animator>();
			if ( anim ) anim.Play ("Default");
		}
	}

	protected override void Update () {
		base.Update();
		CheckEnemies();
	}
	
	public override void Move() {
		base.Move();
	}
	
	public override void ReceiveDamage (float damage, bool isCritical) {
		base.ReceiveDamage(damage, isCritical);
	}
	
	private bool NoEnemies(List<Enemy> enemies) {
		foreach ( Enemy enemy in enemies ) {
			if ( !enemy.IsDead ) return false;
		}
		return true;
	}
	
	private void CheckEnemies() {
		// Clearing the list after Die keeps it from running again; a platform with no riders never
		// dies this way.
		if ( enemies.Count > 0 && NoEnemies(enemies) ) {
			Die();
			enemies.Clear();
		}
	}
	
	private void CheckScreenCare() {
		if ( loopTranslate && !IsDead ) {
			if ( Camera.main.WorldToScreenPoint(transform.position).x > Screen.width * 1.2f ) {
				Die ();	
			}
		}
	}
	
	public override void MeleeAttack() {
		foreach ( Enemy enemy in enemies ) {
			if ( enemy.attackType == AttackType.Ranged ) continue;
			enemy.MeleeAttack();
		}
	}

}
