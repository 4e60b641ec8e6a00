using UnityEngine;

public abstract class Collidable : MonoBehaviour
{
    public ContactFilter2D filter;
    private BoxCollider2D boxCollider;
    private Collider2D[] hits = new Collider2D[10];

    protected virtual void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Every frame each collider overlapping this one is handed to OnCollide.
    /// </summary>
    protected virtual void Update()
    {
        int count = boxCollider.OverlapCollider(filter, hits);
        for (int i = 0; i < count; i++)
        {
            OnCollide(hits[i]);
        }
    } //проверка столкновений

    protected abstract void OnCollide(Collider2D coll);
}
