/*
 * Draws the player's health as a row of heart objects under this transform, each heart worth two
 * HP. DrawHearts rebuilds the whole row from player HP and maxHP, and Player calls it after
 * damage, level-up and respawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    private List<HealthHeart> hearts = new List<HealthHeart>();
    public GameObject heartPrefab;
    int health;
    int maxHealth;

    private void Start()
    {
        GetHealth();
        DrawHearts();
    }

    void GetHealth()
    {
        health = GameManager.instance.player.HP;
        maxHealth = GameManager.instance.player.maxHP;
    }

    public void DrawHearts() 
    {
        ClearHearts();
        GetHealth();
        // Odd max health gets an extra heart: 9 max HP gives 4 + 1 = 5 hearts.
        float maxHealthRemainder = maxHealth % 2; 
        int heartsToMake = (int)((maxHealth / 2) + maxHealthRemainder);

        for (int i = 0; i < heartsToMake; i++)
        {
            CreateEmptyHeart();
        }

        for (int i = 0; i < hearts.Count; i++)
        {
            // With 5 HP the hearts read full, full, half, empty: 5-0 and 5-2 clamp to 2, 5-4 is 1,
            // and 5-6 clamps to 0.
            int heartStatRemainder = Mathf.Clamp(health - (i * 2), 0, 2);
            hearts[i].SetHeartImage((HeartStatus)heartStatRemainder);
        }
    } //отрисовка сердец

    public void CreateEmptyHeart()
    {
        GameObject newHeart = Instantiate(heartPrefab);
        newHeart.transform.SetParent(transform);

        HealthHeart heartComponent = newHeart.GetComponent<HealthHeart>();
        heartComponent.SetHeartImage(HeartStatus.Empty);
        hearts.Add(heartComponent);
    }


    /// <summary>
    /// Destroy takes effect at frame end, so the list is replaced at once to keep old hearts out of
    /// the new row.
    /// </summary>
    public void ClearHearts()
    {
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
        hearts = new List<HealthHeart>();
    } //очистка сердец
}
