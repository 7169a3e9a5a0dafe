/*
 * Holds an enemy's hp and its two elements, which GenerateEnemy sets, and applies tile attacks,
 * ending the fight through Combat when hp reaches zero.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float hp;
    [SerializeField]
    private Combat.Elements weakness, strenght;

    Combat combat;

    void Awake()
    {
        combat = FindObjectOfType<Combat>();
    }


    public void GenerateEnemy(int hp, Combat.Elements str, Combat.Elements weak)
    {
        this.hp = hp;
        strenght = str;
        weakness = weak;
    }

    public int TakesDamage(int damage, Combat.Elements element)
    {
        int effect = 0;

        // With 3 damage, the weak element deals 6, while the strong element adds 2 and then
        // subtracts 3, a net loss of 1.
        if (element == weakness)
        {
            damage *= 2;
            effect = 2;
        }

        if (element == strenght)
        {
            hp += 2;
            effect = 1;
        }

        hp -= damage;

        if (hp <= 0) combat.EndCombat();

        return effect;
    }
}
