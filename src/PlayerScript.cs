using UnityEngine;

/// <summary>
/// The kid: caught hats land on its head and become its children.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public int score;
    // The height of the highest caught hat.
    public float landed;

    /// <summary>
    /// The stack is gone, so the next hat lands on the bare kid.
    /// </summary>
    public void CowBoy()
    {
        landed = transform.position.y;
    }
}
