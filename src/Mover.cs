/*
 * Moves a fighter by scaled input plus a fading knockback, checking each axis for Actor and
 * Blocking colliders before stepping along it.
 */
using UnityEngine;

public abstract class Mover : Fighter
{
    protected BoxCollider2D boxCollider;
    protected Vector3 moveDelta;
    protected RaycastHit2D hit;

    public float movingSpeed = 3;

    private Vector3 originalSize;

    protected virtual void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        originalSize = transform.localScale;
    }

    protected virtual void UpdateMotor(Vector3 input)
    {
        moveDelta = input * movingSpeed;
        // Facing follows the sign of horizontal speed by mirroring the scale; a zero x keeps the
        // last facing.
        if (moveDelta.x > 0)
        {
            transform.localScale = new Vector3(originalSize.x, originalSize.y, originalSize.z);
        }
        else if (moveDelta.x < 0)
        {
            transform.localScale = new Vector3(-originalSize.x, originalSize.y, originalSize.z);
        }

        moveDelta += knockBackDirection;
        // Knockback is added, then moved toward zero by knockBackRecoverySpeed on each call, so a
        // hit pushes over several frames.
        knockBackDirection = Vector3.Lerp(knockBackDirection, Vector3.zero, knockBackRecoverySpeed);

        // Axes are cast separately so a wall on one axis still lets the body slide along the
        // other; the cast box is 5% larger than the collider.
        hit = Physics2D.BoxCast(transform.position, boxCollider.size * 1.05f, 0, new Vector2(0, moveDelta.y), Mathf.Abs(moveDelta.y * Time.deltaTime), LayerMask.GetMask("Actor", "Blocking"));
        if (hit.collider == null)
        {
            transform.Translate(0, moveDelta.y * Time.deltaTime, 0);
        }

        hit = Physics2D.BoxCast(transform.position, boxCollider.size * 1.05f, 0, new Vector2(moveDelta.x, 0), Mathf.Abs(moveDelta.x * Time.deltaTime), LayerMask.GetMask("Actor", "Blocking"));
        if (hit.collider == null)
        {
            transform.Translate(moveDelta.x * Time.deltaTime, 0, 0);
        }
    }
}
