/*
 * Base for enemies. OnEnable refills curHp from maxHp unless isTest is set, clears isDie, gathers
 * every child SpriteRenderer and paints them black unless isWhite is set. Take_Damage starts the
 * flash coroutine and stores its handle for Die to stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyObject : MonoBehaviour
{
    public int curHp;
    public int maxHp;
    public bool isDie;
    public bool isWhite;
    public bool isTest;

    public Coroutine damageEffectCor;
    public SpriteRenderer[] rens;

    protected virtual void Awake()
    {
        
    }

    protected virtual void Start()
    {

    }

    // Update is called once per frame
    protected virtual void Update()
    {

    }

    public virtual void OnEnable()
    {
        if (isTest) { }
        else { curHp = maxHp; }

        isDie = false;
        // rens is rebuilt on every enable, and the damage flash works on this array.
        rens = this.GetComponentsInChildren<SpriteRenderer>();
        if (isWhite) { return; }

        for (int i = 0; i < rens.Length; i++)
        {
            rens[i].color = Color.black;
        }
    }

    public virtual void Take_Damage(int damage)
    {
        damageEffectCor = StartCoroutine(Take_DamageEffect());
    }

    /// <summary>
    /// Stops only the flash from the most recent Take_Damage, since each call overwrites the
    /// handle.
    /// </summary>
    public virtual void Die() { StopCoroutine(damageEffectCor); }

    /// <summary>
    /// Flashes every renderer to dark grey for 0.1 s, then back to black, or to white for a white
    /// enemy.
    /// </summary>
    protected IEnumerator Take_DamageEffect()
    {
        for (int i = 0; i < rens.Length; i++)
        {
            rens[i].color = new Color(0.15f, 0.15f, 0.15f);
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < rens.Length; i++)
        {
            rens[i].color = isWhite ? Color.white : Color.black;
        }
    }
}
