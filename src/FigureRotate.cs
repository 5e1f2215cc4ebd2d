/*
 * After FigureProp activation, this rotates its object about z by speed degrees every physics
 * step.
 */
using UnityEngine;

public class FigureRotate : MonoBehaviour, FigureProp
{
    [Header("旋转速度")]
    public float speed = 1;
    private bool isStart = false;
    void Start()
    {
       
    }

    void FigureProp.ActivationProp()
    {
        isStart = true;
    }
    void FixedUpdate()
    {
        if (isStart)
            transform.Rotate(0, 0,speed);
    }
}
