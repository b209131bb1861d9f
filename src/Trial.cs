using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

/// <summary>
/// While the left button is held, moves m_Cube to where the cursor ray meets m_Plane.
/// </summary>
public class Trial : MonoBehaviour
{
    public GameObject m_Cube;
    public float m_DistanceZ;
    public Plane m_Plane;

    void Start()
    {
        m_Plane = new Plane(Vector3.forward, Vector3.forward * m_DistanceZ);
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            float enter = 0.0f;

            // Raycast is false when the ray is parallel to the plane or points away from it, and
            // the cube then stays put.
            if (m_Plane.Raycast(ray, out enter))
            {
                //Get the point that is clicked
                Vector3 hitPoint = ray.GetPoint(enter);

                //Move your cube GameObject to the point where you clicked
                m_Cube.transform.position = hitPoint;
            }
        }
    }
}
