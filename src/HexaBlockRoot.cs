using UnityEngine;
using System.Collections;

/// <summary>
/// A piece: the root of its HexaBlocks. Released, it slides over a few frames onto the cells or back
/// to its start; it is matched when it comes to rest at matchTarget, where it stands once solved.
/// </summary>
public class HexaBlockRoot : MonoBehaviour
{
    public Transform matchTarget;
    [HideInInspector]
    public HexaBlock[] allHexaBlock;
    [HideInInspector]
    public bool isBusy;
    [HideInInspector]
    public bool positionMatched;
    private Vector3 startPosition;
    private Vector3 slideTarget;

    public void SetupHexaBlock(GameObject blockPrefab, GameObject shadowPrefab)
    {
        startPosition = transform.position;
        allHexaBlock = GetComponentsInChildren<HexaBlock>();
        foreach (HexaBlock block in allHexaBlock)
        {
            block.SetupBlock(blockPrefab, false);
            if (shadowPrefab != null)
            {
                block.shadow = Instantiate(shadowPrefab, block.transform).transform;
                block.UpdateShadowPosition();
            }
        }
    }

    //lifted: a running slide stops
    public void Activate()
    {
        StopAllCoroutines();
        isBusy = false;
        positionMatched = false;
    }

    //slide so that the first block rests on the cell, at the height the piece started at
    public void Release(Vector3 cellPosition)
    {
        Vector3 tgtPosition = cellPosition + transform.position - allHexaBlock[0].transform.position;
        tgtPosition.y = startPosition.y;
        SlideTo(tgtPosition);
    }

    public void Reset()
    {
        SlideTo(startPosition);
    }

    //a running slide ends at once at its end
    public void FinishNow()
    {
        if (!isBusy)
        {
            return;
        }
        StopAllCoroutines();
        transform.position = slideTarget;
        isBusy = false;
        Vector3 fromTarget = slideTarget - matchTarget.position;
        positionMatched = Mathf.Abs(fromTarget.x) < 0.01f && Mathf.Abs(fromTarget.z) < 0.01f;
    }

    private void SlideTo(Vector3 tgtPosition)
    {
        StopAllCoroutines();
        slideTarget = tgtPosition;
        isBusy = true;
        positionMatched = false;
        StartCoroutine(Slide());
    }

    private IEnumerator Slide()
    {
        Vector3 curPosition = transform.position;
        for (int i = 1; i < 10; i++)
        {
            transform.position = Vector3.Lerp(curPosition, slideTarget, i / 10f);
            yield return null;
        }
        FinishNow();
    }
}
