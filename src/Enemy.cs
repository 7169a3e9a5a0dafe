using UnityEngine;

/// <summary>
/// Holds hp and the elemental strength and weakness used when match damage is applied.
/// </summary>
public class Enemy : MonoBehaviour
{
    public float hp;
    [SerializeField]
    private Combat.Elements weakness, strenght;

    Combat comb;

    void Awake()
    {
        comb = FindObjectOfType<Combat>();
    }


    public void GenerateEnemy(int hp, Combat.Elements str, Combat.Elements weak)
    {
        this.hp = hp;
        strenght = str;
        weakness = weak;
    }

    /// <summary>
    /// A weakness match doubles damage; a strength match heals 2 before damage is applied. If both
    /// are the same element, both apply and the result is 1.
    /// </summary>
    public int TakesDamage(int damage, Combat.Elements element)
    {
        int correct = 0;

        if (element == weakness)
        {
            damage *= 2;
            correct = 2;
        }

        if (element == strenght)
        {
            hp += 2;
            correct = 1;
        }

        hp -= damage;

        // Ends combat on every hit at or below zero hp, not only the first.
        if (hp <= 0) comb.EndCombat();

        return correct;
    }
}
