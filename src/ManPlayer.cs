using UnityEngine;

/// <summary>
/// The player's fighter. While the finger is down it is pushed in the drag's direction and faces
/// it. With mass 1 and drag 2, a moveForce of 30 gives a top speed of about 15 units/s.
/// </summary>
public class ManPlayer : Man
{
    public float moveForce = 30f;
    private bool dragging;
    private Vector2 moveDir;

    public void dragBegin()
    {
        dragging = true;
        moveDir = Vector2.zero;
    }

    /// <summary>
    /// Only the offset's direction counts, not its length.
    /// </summary>
    public void drag(Vector3 dotOffset)
    {
        moveDir = new Vector2(dotOffset.x, dotOffset.y).normalized;
    }

    public void dragEnd()
    {
        dragging = false;
    }

    void FixedUpdate()
    {
        if (!dragging || !isAlive())
        {
            return;
        }
        rigid.AddForce(moveDir * moveForce);
        face(moveDir.x);
    }
}
