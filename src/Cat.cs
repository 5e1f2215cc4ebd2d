using UnityEngine;

/// <summary>
/// The player's object. While Freeze is set, figures draw their links straight to the next figure.
/// </summary>
public class Cat : MonoBehaviour
{
    public bool Freeze = false;
    private Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
    }

    /// <summary>
    /// Puts the cat back where it started, at rest.
    /// </summary>
    public void ResetCat()
    {
        transform.position = startPosition;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
