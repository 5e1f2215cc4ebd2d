/*
 * When a Player-tagged object stops touching this one and the game isn't over, this calls
 * TryToLose and plays the death sound.
 */
using UnityEngine;

public class FigureDeath : MonoBehaviour
{
    private void OnCollisionExit2D(Collision2D collision)
    {       
        if (collision.gameObject.tag == "Player")
        {
            if (!FindObjectOfType<GameManager>().isOver)
            {
                FindObjectOfType<GameManager>().TryToLose();
                FindObjectOfType<SoundPlayer>().PlaySound("death");
            }
        }
    }
}
