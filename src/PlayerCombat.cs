/*
 * Tracks player health and drives damage, death, healing and attack animations, using
 * LevelManager.playerState as the shared lock. Land damage starts an animation and sets
 * TAKING_DAMAGE or DYING; the HasEnded methods return the state to ON_LAND, resetting breakable
 * tiles and respawning where needed. Every health change is pushed to the HUD hearts.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    Animator _animator;

    public int maxHealth = 3;
    [SerializeField]
    int _currentHealth = 3;

    public float backwardSpeed = 7f;
    public float backwardTime = 0.2f;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Hits are ignored while already taking damage, dying or in a cinematic. Example: at 3 health,
    /// amount 1 leaves 2 and plays Dano with knockback and camera shake; at 1 health it reaches 0
    /// and plays Morir.
    /// </summary>
    public void PlayerTakesDamage(int amount, bool fromWater = false)
    {
        if (LevelManager.Instance.playerState != LevelManager.PlayerState.TAKING_DAMAGE &&
            LevelManager.Instance.playerState != LevelManager.PlayerState.DYING &&
            LevelManager.Instance.playerState != LevelManager.PlayerState.CINEMATIC)
        {
            _currentHealth = _currentHealth - amount;
            if (_currentHealth <= 0)
            {
                LevelManager.Instance.playerState = LevelManager.PlayerState.DYING;
                gameObject.GetComponent<Animator>().SetTrigger("Morir");
            }
            else
            {
                LevelManager.Instance.playerState = LevelManager.PlayerState.TAKING_DAMAGE;

                // Water damage skips the knockback and camera shake used for other hits.
                if (fromWater)
                {
                    gameObject.GetComponent<Animator>().SetTrigger("CaerAgua");
                }
                else
                {
                    PlayerMovement.Instance.MoveBackwards(backwardSpeed, backwardTime);
                    gameObject.GetComponent<Animator>().SetTrigger("Dano");
                    Camera.main.GetComponent<ShakeObject>().Shake();
                }
            }

            HUDManager.Instance.updateHealthHeart(_currentHealth);
        }
    }

    /// <summary>
    /// Boat damage skips the player state checks and has the boat play its damage or death
    /// animation instead of the player's.
    /// </summary>
    public void PlayerTakesDamageOnBoat(int amount)
    {
        _currentHealth = _currentHealth - amount;
        if (_currentHealth <= 0)
        {
            Boat.Instance.boatPlayDeath();
        }
        else
        {
            Boat.Instance.boatPlayDamage();
        }

        HUDManager.Instance.updateHealthHeart(_currentHealth);
    }

    /// <summary>
    /// Healing is clamped to maxHealth: at 2 of 3, receiving 5 gives 3.
    /// </summary>
    public void PlayerReceivesHealth(int amount)
    {
        _currentHealth = _currentHealth + amount;

        if(_currentHealth > maxHealth)
        {
            _currentHealth = maxHealth;
        }
        HUDManager.Instance.updateHealthHeart(_currentHealth);
    }

    public void PlayerReceivesFullHealth()
    {
        _currentHealth = maxHealth;
        HUDManager.Instance.updateHealthHeart(_currentHealth);
    }

    public void PlayerFellToWater()
    {
        MusicManager.PlayEffect("splash");
        PlayerTakesDamage(1, true);
    }

    /// <summary>
    /// Resets breakable tiles and moves the player to the last spawn point before restoring full
    /// health and freeing the state.
    /// </summary>
    public void DeathAnimHasEnded()
    {
        LevelManager.Instance.reactivateAllBreakableTiles();
        LevelManager.Instance.movePlayerToLastSpawnPoint();
        PlayerReceivesFullHealth();
        LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
    }

    public void DamageAnimnHasEnded()
    {
        LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
    }

    public void DamageFromWaterAnimHasEnded()
    {
        LevelManager.Instance.reactivateAllBreakableTiles();
        PlayerMovement.Instance.RespawnAtLastSaveGround();
        LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
    }

    /// <summary>
    /// With a target, the player is first turned toward it by converting the angle to a compass
    /// direction and then to a pad direction; the state stays ATTACKING until stopAttackAnim sets
    /// ON_LAND.
    /// </summary>
    public void playAttackAnim(GameObject objectToAttack = null)
    {
        if(objectToAttack != null)
        {
            float angle = MyUtils.CalculateAngle(this.transform.position, objectToAttack.transform.position);
            MyUtils.CompassDirections cDirection = MyUtils.CalculateAngleCompassDirection(angle);
            InputManager.DireccionesPad newDirection = InputManager.Instance.getDireccionPadFromCompassDirection(cDirection);

            PlayerMovement.Instance.MakePlayerFaceDirection(newDirection);
        }

        LevelManager.Instance.playerState = LevelManager.PlayerState.ATTACKING;
        _animator.Play("Luchando", -1, 0f);
    }

    public void stopAttackAnim()
    {
        LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
    }
}
