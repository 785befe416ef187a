/*
 * Shared base for enemies: it holds health and the current EnemyState, finds the Animator on a
 * child in Awake, and hurts the player on contact unless Dead or Hit. Hurt subtracts damage and
 * moves to Dead or Hit through the virtual SetEnemyState, which subclasses override to react to
 * state changes.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float health;
    public EnemyState enemyState;

    protected Animator _animator;

    public float damageCollide = .5f;

    protected virtual void Awake()
    { 
        _animator = GetComponentInChildren<Animator>();
    }

    public virtual void Hurt(float damage)
    {
        if (enemyState == EnemyState.Dead || enemyState == EnemyState.Hit)
        {
            return;
        }

        health -= damage;
        if (health <= 0)
        {
            SetEnemyState(EnemyState.Dead);
        }
        else
        {
            SetEnemyState(EnemyState.Hit);
        }
    }

    public virtual void SetEnemyState(EnemyState state)
    {
        enemyState = state;
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        if (enemyState != EnemyState.Dead && enemyState != EnemyState.Hit && col.gameObject.name == "Player")
        {
            Player.instance.Hurt(damageCollide);
        }
    }
}
