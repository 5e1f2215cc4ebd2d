using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FigureMove : MonoBehaviour, FigureProp
{
    [Header("移动速度")]
    public float speed=10;

    private Vector3 velocity = Vector3.right;

    Rigidbody2D rby;
    void Start()
    {
        rby = GetComponent<Rigidbody2D>();

        var z = transform.localRotation.eulerAngles.z;
        // Rightward movement is turned by the starting z rotation and scaled by speed. At 90° and
        // speed 10 this gives (0, 10, 0).
        velocity = Quaternion.AngleAxis(z, Vector3.forward) * velocity* speed;
    }

    void FigureProp.ActivationProp()
    {
        StartCoroutine("UpdateProp");
    }

    IEnumerator UpdateProp()
    {
        // Velocity is reapplied every frame, so collisions slow the figure for one frame at most.
        // This runs until the object is disabled.
        while (true) 
        {
            rby.velocity = velocity;
            yield return null;
        }
    }
}
