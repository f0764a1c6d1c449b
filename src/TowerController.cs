/*
 * A placed tower that, once activated, counts down a reload timer each frame and fires at the
 * first enemy within its range, in the order FindObjectsOfType returns them. Range, damage, delay
 * and price come from TowersHelper by type and level. Splash towers hit every enemy near the
 * target, and frost towers freeze the target before hitting it. SetTowerBlock must be called
 * before Destroy, which tells that block the tower is gone.
 */
using UnityEngine;

/// <summary>
/// A tower on a block. It starts as an inactive preview at level 1 and fires only once activated.
/// </summary>
public class TowerController : MonoBehaviour, ITower
{
    /// <summary>
    /// Shots that played a sound in the current wave; GameController resets it each wave.
    /// </summary>
    public static int sShotsWithSoundWhileLastMoment;

    [SerializeField] private TowerTypes _towerType;

    private int _level = 1;
    private bool _activated;
    private float _reloadTime;
    private ITowerBlock _towerBlock;
    private SoundController _soundController;

    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
    }

    void Update()
    {
        if (!_activated)
        {
            return;
        }

        _reloadTime -= Time.deltaTime;
        // The timer is only reset after a shot, so while no enemy is in range it keeps falling
        // below zero and the tower fires on the first frame an enemy comes in range.
        if (_reloadTime > 0)
        {
            return;
        }

        float range = TowersHelper.GetRange(_towerType, _level);
        foreach (EnemyController enemy in FindObjectsOfType<EnemyController>())
        {
            if (Vector3.Distance(transform.position, enemy.transform.position) <= range)
            {
                Fire(enemy);
                _reloadTime = GetAttackDelay();
                return;
            }
        }
    }

    private void Fire(EnemyController target)
    {
        // Once the shared counter reaches MAX_SHOTS_WITH_SOUND (10), later shots are silent until
        // it is reset, but they still deal damage.
        if (sShotsWithSoundWhileLastMoment < Constants.MAX_SHOTS_WITH_SOUND)
        {
            sShotsWithSoundWhileLastMoment++;
            _soundController.PlayShot();
        }

        if (_towerType == TowerTypes.Splash)
        {
            // The target is at distance 0 from itself, so it is damaged in this loop, and the
            // return stops it being hit a second time below.
            foreach (EnemyController enemy in FindObjectsOfType<EnemyController>())
            {
                if (Vector3.Distance(target.transform.position, enemy.transform.position) <= Constants.SPLASH_RADIUS)
                {
                    enemy.TakeDamage(GetAttackDamage());
                }
            }
            return;
        }

        if (_towerType == TowerTypes.Frost)
        {
            target.Freeze();
        }
        target.TakeDamage(GetAttackDamage());
    }

    #region ITower

    public float GetAttackDamage()
    {
        return TowersHelper.GetDamage(_towerType, _level);
    }

    public float GetAttackDelay()
    {
        return TowersHelper.GetFireDelay(_towerType, _level);
    }

    public void Activate()
    {
        _activated = true;
    }

    public bool IsActivated()
    {
        return _activated;
    }

    public int GetLevel()
    {
        return _level;
    }

    public TowerTypes GetTowerType()
    {
        return _towerType;
    }

    /// <summary>
    /// The range child shows while the tower is selected.
    /// </summary>
    public void SetSelected(bool selected)
    {
        transform.Find("Range").gameObject.SetActive(selected);
    }

    public bool CanUpgrade()
    {
        // A next level is offered only if TowersHelper gives it a price above 0.
        return TowersHelper.GetPrice(_towerType, _level + 1) > 0;
    }

    /// <summary>
    /// 0 raises the level by one; any other value sets that level.
    /// </summary>
    public void Upgrade(int level = 0)
    {
        // For example, Upgrade() at level 2 gives 3, and Upgrade(5) gives 5 from any level.
        _level = level == 0 ? _level + 1 : level;
    }

    public void Destroy()
    {
        // With its reference cleared, the block's next click asks for a new tower instead of
        // selecting this one.
        _towerBlock.TowerWasDestroyed();
        Destroy(gameObject);
    }

    public void SetTowerBlock(ITowerBlock block)
    {
        _towerBlock = block;
    }

    #endregion
}
