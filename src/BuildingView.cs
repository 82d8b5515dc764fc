using UnityEngine;

public class BuildingView : MonoBehaviour
{
    public Material m_initMaterial;
    // Use this for initialization
    void Start()
    {
        // Reading material gives this renderer its own copy, leaving shared materials untouched.
        m_initMaterial = transform.GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
