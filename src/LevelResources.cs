/*
 * Publishes its last awoken instance and outline materials through a static field.
 */
using UnityEngine;

public class LevelResources : MonoBehaviour
{
    public static LevelResources instance;
    public Material[] outlineMaterials;

    void Awake()
    {
        instance = this;
    }
}
