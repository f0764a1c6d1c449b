/*
 * Moves one enemy along PathFinder's numbered points and ends it once, either by damage or by
 * reaching the last point. Each one ends with a call on its IEnemyDelegate and Destroy. Setup must
 * come first: EnemySpawner.CreateEnemy calls it right after Instantiate, before Unity runs Start,
 * which uses the delegate. Freeze and TakeDamage come from outside and act on the next Update.
 */
using UnityEngine;

/// <summary>
/// Walks the path from PathFinder's first point to its last. Each enemy ends exactly once: dead,
/// or gone through the end.
/// </summary>
public class EnemyController : MonoBehaviour
{
    private EnemyType _type;
    private float _health;
    private IEnemyDelegate _delegate;

    private PathFinder _pathFinder;
    /// <summary>
    /// Point numbers start at 1, as PathFinder numbers them.
    /// </summary>
    private int _nextPoint = 1;
    /// <summary>
    /// 0 means not frozen, since Time.time is already past it.
    /// </summary>
    private float _frozenUntil;

    public void Setup(EnemyType type, float health, IEnemyDelegate enemyDelegate)
    {
        _type = type;
        _health = health;
        _delegate = enemyDelegate;
    }

    void Start()
    {
        _pathFinder = FindObjectOfType<PathFinder>();
        _delegate.EnemyStart();
    }

    void Update()
    {
        float speed = GetSpeed();
        if (Time.time < _frozenUntil)
        {
            speed *= Constants.FROST_SPEED_FACTOR;
        }

        Vector3 target = _pathFinder.GetMovePoint(_nextPoint);
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

        // MoveTowards lands exactly on the target once in reach, so testing for zero distance is
        // reliable.
        if (Vector3.Distance(transform.position, target) == 0)
        {
            // With 5 points, reaching point 5 fails this test, and the enemy is gone.
            if (_nextPoint < _pathFinder.GetMovePointsCount())
            {
                _nextPoint++;
            }
            else
            {
                _delegate.EnemyGone();
                Destroy(gameObject);
            }
        }
    }

    public void TakeDamage(float damage)
    {
        // Already dead: a later hit of the same frame must not count it twice.
        if (_health <= 0)
        {
            return;
        }

        _health -= damage;
        if (_health <= 0)
        {
            _delegate.EnemyDead();
            Destroy(gameObject);
        }
    }

    public void Freeze()
    {
        // A second freeze resets the end to now plus FROST_TIME instead of adding to it.
        _frozenUntil = Time.time + Constants.FROST_TIME;
    }

    private float GetSpeed()
    {
        switch (_type)
        {
            case EnemyType.EnemyFast:
                return Constants.ENEMY_FAST_SPEED;
            case EnemyType.EnemySlow:
                return Constants.ENEMY_SLOW_SPEED;
            default:
                return Constants.ENEMY_NORMAL_SPEED;
        }
    }
}
