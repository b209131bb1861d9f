using UnityEngine;

/// <summary>
/// A board cell or one hex of a piece. Its look, highlight, shadow and hint are child objects.
/// </summary>
public class HexaBlock : MonoBehaviour
{
    public BlockType blockType;
    [HideInInspector]
    public Transform shadow;
    private GameObject highLight;
    private GameObject hint;

    public void SetupBlock(GameObject blockPrefab, bool rotate)
    {
        if (blockPrefab == null)
        {
            return;
        }
        GameObject look = Instantiate(blockPrefab, transform);
        if (rotate)
        {
            //turn the look by a random multiple of 60 degrees
            look.transform.Rotate(Vector3.up * 60f * Random.Range(0, 6));
        }
    }

    public void SetupBlock(GameObject blockPrefab, GameObject highLightPrefab, bool rotate)
    {
        SetupBlock(blockPrefab, rotate);
        highLight = Instantiate(highLightPrefab, transform);
        highLight.SetActive(false);
    }

    public void HighLight(bool on)
    {
        if (highLight != null)
        {
            highLight.SetActive(on);
        }
    }

    //keep the shadow on the ground, at height 0, straight under the block
    public void UpdateShadowPosition()
    {
        if (shadow != null)
        {
            Vector3 groundPosition = transform.position;
            groundPosition.y = 0f;
            shadow.position = groundPosition;
        }
    }

    public void AssignHint(GameObject hintObj)
    {
        hint = hintObj;
    }

    public void ActivateHint(bool on)
    {
        if (hint != null)
        {
            hint.SetActive(on);
        }
    }
}
