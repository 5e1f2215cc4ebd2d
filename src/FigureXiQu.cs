/*
 * After activation, this pulls objects in its trigger toward its center each physics step. It
 * skips Star and Player tags and any name containing "ci" or "light".
 */
using UnityEngine;

public class FigureXiQu : MonoBehaviour, FigureProp
{
    [Header("力")]
    public float power = 100;
    bool isXiQu = false;
    void Start()
    {
    }

    void FigureProp.ActivationProp()
    {
        isXiQu = true;
    }
    void OnTriggerStay2D( Collider2D collision)
    {

        if (!isXiQu) return;

        if (collision.gameObject.tag == "Star" || collision.gameObject.tag == "Player") return ;
        if (collision.gameObject.name.Contains("ci") || collision.gameObject.name.Contains("light")) return ;
        Vector3 dir = transform.position - collision.gameObject.transform.position;
        // Every object that gets past the filters above must carry a Rigidbody2D.
        collision.gameObject.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power);
    }

}
