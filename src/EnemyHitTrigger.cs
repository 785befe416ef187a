/*
 * Passes bullet hits on this trigger to the parent Enemy, using the player's current weapon damage
 * rather than the bullet's own.
 */
using UnityEngine;

public class EnemyHitTrigger : MonoBehaviour {
    protected Enemy _enemy;

    protected virtual void Awake() {
        _enemy = GetComponentInParent<Enemy>();
    }

    void OnTriggerEnter(Collider col) {
        if (col.transform.tag == "Bullet") {
            _enemy.Hurt(Player.instance.weapon.damage);

            Projectile projectile = col.GetComponent<Projectile>();
            // Bullets without a Projectile component still deal damage.
            if (projectile) {
                projectile.Die();
            }
        }
    }
}
