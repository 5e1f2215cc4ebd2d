/*
 * When its figure lights up, this FigureProp releases the Figure objects under its "child" node.
 * Start keeps those children collider-less and kinematic so they ride along undisturbed. Half a
 * second after activation, each child is detached, made dynamic, pushed away from the bomb's
 * center by power, given its collider back and lit. The Cat is then reset and the bomb is hidden
 * and destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FigureBomb : MonoBehaviour, FigureProp
{
    [Header("力")]
    public float power = 100;

    Figure[] childFigure;
    void Start()
    {
        childFigure= transform.Find("child").GetComponentsInChildren<Figure>();
        for (int i = 0; i < childFigure.Length; i++)
        {
            childFigure[i].GetComponent<Collider2D>().enabled = false;
            childFigure[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
    }

    void FigureProp.ActivationProp()
    {
        StartCoroutine("UpdateProp");
    }

    IEnumerator UpdateProp() 
    {

        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < childFigure.Length; i++)
        {
            childFigure[i].transform.parent=null;
            Vector3 dir = childFigure[i].transform.position - this.transform.position;
            childFigure[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            // The push direction runs from the bomb's center to the child, so a child placed at
            // the exact center gets a zero vector and no push.
            childFigure[i].GetComponent<Rigidbody2D>().AddForce(dir.normalized*power);
            childFigure[i].GetComponent<Collider2D>().enabled = true;
            childFigure[i].LightUp(childFigure[i].gameObject);
        }
        FindObjectOfType<Cat>().ResetCat();
        this.gameObject.SetActive(false);
        Destroy(this.gameObject,0.5f);
    }

}
