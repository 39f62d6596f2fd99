using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every enemy: hp, hits that flash it, and a death that takes it out of play, so a pooled
/// one goes back to its pool and comes out whole.
/// </summary>
public abstract class Enemy : MonoBehaviour, IDamageable
{
    public int hp;
    public int attack;
    public int attackKnockback;
    protected bool dead;
    protected Transform trans;
    protected Transform model;
    protected Transform charCtrlTrans;
    protected Vector3 moveDirection;
    private CharacterController charCtrl;
    private Flasher flasher;
    private int hpMax;
    private WaitForSeconds deathTime = new WaitForSeconds(2f);

    void Awake()
    {
        trans = transform;
        model = trans.Find("Model");
        charCtrl = GetComponentInChildren<CharacterController>();
        charCtrlTrans = charCtrl.transform;
        flasher = GetComponent<Flasher>();
        hpMax = hp;
    }
    void OnEnable()
    {
        hp = hpMax;
        dead = false;
    }

    public void TakeDamage(int damage, bool slice)
    {
        hp -= damage;
        if (hp > 0)
        {
            StartCoroutine(flasher.FlashLong());
        }
        else if (!dead)
        {
            dead = true;
            // A flash still held from an earlier hit ends here, so a pooled enemy never goes back
            // with it on.
            flasher.Flash(false);
            Dying();
        }
    }

    public virtual void PlayerFound() { }
    public virtual void PlayerLost() { }
    protected virtual void Dying() { gameObject.SetActive(false); }

    protected IEnumerator DieAfterBig()
    {
        yield return deathTime;
        gameObject.SetActive(false);
    }

    protected void MoveCharCtrl()
    {
        charCtrl.Move(moveDirection);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null)
        {
            // Aimed from the player to the enemy; the player is knocked the other way.
            Player.player.TakeDamage(attack, trans.position - Player.trans.position, attackKnockback);
        }
    }
}
