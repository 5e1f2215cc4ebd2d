using UnityEngine;

public class LevelResources : MonoBehaviour
{
    public static LevelResources intance;
    public Material[] outlineMaterials;

    void Awake()
    {
        intance = this;
    }
}
