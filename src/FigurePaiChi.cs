/*
 * After FigureProp activation, every physics step this pushes each Figure-tagged object inside its
 * trigger away from its center with force power.
 */
using UnityEngine;

public class FigurePaiChi : MonoBehaviour, FigureProp
{
    [Header("力")]
    public float power = 100;
    bool isPaiChi = false;
    void Start()
    {
    }

    void FigureProp.ActivationProp()
    {
        isPaiChi = true;
    }
    void OnTriggerStay2D(Collider2D collision)
    {

        if (!isPaiChi) return;

        if (collision.gameObject.tag != "Figure") return;
        Vector3 dir =collision.gameObject.transform.position- transform.position;
        collision.gameObject.GetComponent<Rigidbody2D>().AddForce(dir.normalized * power);
    }

}
