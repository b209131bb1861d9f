/*
 * Lets the player drag a hexagon piece over the board and drop it only where every cell of the
 * piece lies over a free background cell, then checks for a win after each drop. Awake builds each
 * piece and a ground tile under every piece cell, and sets up the background cells. Update turns
 * the InputManager's down, hold and up signals into three steps. CheckForTarget picks a piece, the
 * hold step moves it and calls RayCheck, and ReleaseChild drops it or sends it back. The fields
 * target, hexaBlockRoot, child, childBlock, lastHitPosition and allHitRecord carry the state of
 * the current drag between these steps.
 */
using UnityEngine;

public class HexaDragger : MonoBehaviour
{
    public Transform background;
    public GameObject winObj;
    public LayerMask HexaBGMask;
    public LayerMask HexaBlockMask;
    public LayerMask groundMask;
    public bool rotateBG = true;
    [Header("Hexa Block Setting")]
    public GameObject[] blockPiece;                                     //blockPiece for each block
    public GameObject shadowPrefab;
    public GameObject bgBlockPrefab;
    public GameObject bgHighLightPrefab;
    /// <summary>
    /// Every Transform under the dragged piece, the piece root included; they are moved to layer 2
    /// on pickup and back to layer 9 on release.
    /// </summary>
    private Transform[] child = new Transform[0];
    /// <summary>
    /// HexaBlock cells of the dragged piece; RayCheck casts one ray per entry, in this order.
    /// </summary>
    private HexaBlock[] childBlock = new HexaBlock[0];

    private HexaBlockRoot[] allHexaBlockRoot;
    private InputManager im;
    private Transform target;
    /// <summary>
    /// Position of the free background cell under the first entry of childBlock in the last valid
    /// check; Release receives it as the drop point.
    /// </summary>
    private Vector3 lastHitPosition;
    private HexaBlockRoot hexaBlockRoot;
    /// <summary>
    /// Gap from the grabbed point to the piece root, so the piece does not jump to put its root
    /// under the finger.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Lift added to the dragged piece; it is reset to zero on each pickup and eases toward tgtDist
    /// while the finger is held.
    /// </summary>
    private Vector3 dist;

    private bool isDragging;
    private HexaBlock[] allBackgroundBlock;
    private Vector3 tgtDist = new Vector3(-1f, 3f, 3f);
    /// <summary>
    /// Result of the latest RayCheck: true only if every cell of the piece was over a free
    /// background cell. ReleaseChild uses it to choose between drop and reset.
    /// </summary>
    private bool allHitRecord;

    /// <summary>
    /// Yaw choices for ground tiles; Awake picks one at random when rotateBG is set.
    /// </summary>
    private Quaternion[] rndRotation = { Quaternion.Euler(Vector3.up * 0f),
                                         Quaternion.Euler(Vector3.up * 60f),
                                         Quaternion.Euler(Vector3.up * 120f),
                                         Quaternion.Euler(Vector3.up * 180f),
                                         Quaternion.Euler(Vector3.up * 240f)

                                        };

    private void Awake()
    {
        // Parent of all ground tiles, scaled to 0.6 on X and Z so each tile spawned under it is
        // shrunk by the same amount.
        GameObject hexaGround = new GameObject("All_Hexa_Ground");
        hexaGround.transform.localScale = new Vector3(0.6f, 1f, 0.6f);

        //get all hexaPackRoot in the scene
        allHexaBlockRoot = FindObjectsOfType<HexaBlockRoot>();
        for (int i = 0; i < allHexaBlockRoot.Length; i++)
        {
            // Piece i gets blockPiece[i], or null when there are fewer prefabs than pieces in the
            // scene.
            GameObject blockPrefab = i < blockPiece.Length ? blockPiece[i] : null;
            //generate the child object for hexa block root
            allHexaBlockRoot[i].SetupHexaBlock(blockPrefab, shadowPrefab);

            //Create behind ground
            HexaBlock[] hexaBlock = allHexaBlockRoot[i].GetComponentsInChildren<HexaBlock>();
            foreach (HexaBlock child in hexaBlock)
            {
                // Random.Range with ints leaves out its upper bound, so with rotateBG off this is
                // Range(0, 1), which always gives index 0 and no rotation.
                Quaternion tgtRandomRotation = rndRotation[Random.Range(0, rotateBG ? rndRotation.Length : 1)];
                Instantiate(bgBlockPrefab, child.transform.position, tgtRandomRotation, hexaGround.transform);
            }
        }

        //Setup background
        if (background == null)
        {
            // Used only when no background was assigned; it looks for a scene object with this
            // exact name.
            background = GameObject.Find("Background").transform;
        }

        //get all background block
        allBackgroundBlock = background.GetComponentsInChildren<HexaBlock>();
        for (int i = 0; i < allBackgroundBlock.Length; i++)
        {
            // Picks the SetupBlock overload based on whether a highlight prefab is set; only the
            // three-argument call passes it on.
            if (bgHighLightPrefab == null)
            {
                allBackgroundBlock[i].SetupBlock(bgBlockPrefab, rotateBG);
            }
            else
            {
                allBackgroundBlock[i].SetupBlock(bgBlockPrefab, bgHighLightPrefab, rotateBG);
            }
        }
    }

    /// <summary>
    /// InputManager sets Global.inputManager in its Awake, which runs before any Start, so the
    /// reference is ready here.
    /// </summary>
    private void Start()
    {
        //get instance from InputManager
        im = Global.inputManager;
    }

    private void Update()
    {
        //when touch down
        if (im.GetTouchDown() && !isDragging)
        {
            // Runs only on the frame the touch starts and only when no drag is active; the lift is
            // then reset so every pickup rises again from zero.
            CheckForTarget();
            //initialize distance calculation for ground blocks
            dist = Vector3.zero;
        }
        //when touch
        if (im.GetTouch() && target != null && isDragging)
        {
            RaycastHit groundHit;
            //create the ray in the direction of world position under the touch position
            Ray ray = Camera.main.ScreenPointToRay(im.TouchPosition());

            // The dragged piece moves only on frames where the ray hits the ground mask. On other
            // frames it stays put, and RayCheck and allHitRecord are left unchanged.
            if (Physics.Raycast(ray, out groundHit, 1000f, groundMask))
            {
                //create the position
                dist = Vector3.Lerp(dist, tgtDist, Time.deltaTime * 10f);
                // dist eases toward tgtDist with a factor of deltaTime * 10; at 60 fps that is
                // about 0.17, so after one frame dist is about (-0.17, 0.5, 0.5).
                Vector3 tgtWorldPos = groundHit.point + offset + dist;
                // The height is not taken from the ground hit but set directly from the eased
                // lift, so the piece rises toward a height of 3.
                tgtWorldPos.y = dist.y;
                target.position = tgtWorldPos;

                //then do the ray for check
                RayCheck();
            }
        }
        //when touch up
        if (im.GetTouchUp())
        {
            // Fires on every touch-up; ReleaseChild returns at once when nothing is held.
            ReleaseChild();
        }
    }

    /// <summary>
    /// Casts from the touch point against HexaBlockMask and, if the hit piece's root is not busy,
    /// makes that root the drag target. It also records the grab offset and plays the pickup sound.
    /// </summary>
    private void CheckForTarget()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(im.TouchPosition());
        //is the ray hit the hexa block root
        if (Physics.Raycast(ray, out hit, 100f, HexaBlockMask) && hit.collider != null)
        {
            //get the colliding object and check for instructions
            hexaBlockRoot = hit.collider.transform.root.GetComponent<HexaBlockRoot>();
            // A busy piece is not picked up: target and isDragging stay unset, so hold and release
            // do nothing.
            if (hexaBlockRoot.isBusy)
            {
                return;
            }
            //override the elevated stage off the dragging object
            hexaBlockRoot.Activate();
            //all variable assigning
            target = hit.collider.transform.root;
            // For example, a root at (2, 0, 2) grabbed at (2.5, 0, 1) gives an offset of (-0.5, 0,
            // 1).
            offset = target.position - hit.point;
            isDragging = true;
            child = target.GetComponentsInChildren<Transform>();
            for (int i = 0; i < child.Length; i++)
            {
                // Layer 2 is Unity's Ignore Raycast layer. While HexaBlockMask leaves that layer
                // out, the held piece does not count as a block on the cells below it in RayCheck.
                child[i].gameObject.layer = 2;
            }
            childBlock = target.GetComponentsInChildren<HexaBlock>();   //get hexa block script for next iteration
            Global.soundManager.BlockPickupSfx();
        }
    }

    /// <summary>
    /// Lights the free background cells under the dragged piece and records in allHitRecord whether
    /// all of them were found. A cell counts only if a ray from its X/Z hits a background cell and
    /// no block stands on that cell.
    /// </summary>
    private void RayCheck()
    {
        //resets all highlights before ray check
        foreach (HexaBlock bg in allBackgroundBlock)
        {
            // Clears every highlight first, so only cells under the piece's current position are
            // lit.
            bg.HighLight(false);
        }
        //update shadow position
        foreach (HexaBlock obj in childBlock)
        {
            obj.UpdateShadowPosition();
        }

        bool allHit = true;
        //ray from each childBlock.position
        for (int i = 0; i < childBlock.Length; i++)
        {
            Vector3 tgtChildWorldPos = childBlock[i].transform.position;
            // Each ray starts at height 20 and is 50 long, so it reaches down to a height of -30.
            tgtChildWorldPos.y = 20f;

            RaycastHit hitBG;
            // A cell with no background under it, for example one off the board edge, makes the
            // whole placement invalid.
            if (Physics.Raycast(tgtChildWorldPos, Vector3.down, out hitBG, 50f, HexaBGMask))
            {
                // The second ray starts from the centre of the background cell that was hit, not
                // from the piece cell, so it tests exactly the cell the piece would snap to.
                Vector3 checkPosition = hitBG.collider.transform.position;
                checkPosition.y = 20f;
                //check if ray hit a task block, if not light up
                if (!Physics.Raycast(checkPosition, Vector3.down, 50f, HexaBlockMask))
                {
                    //there is no block on it, so light it
                    hitBG.collider.GetComponent<HexaBlock>().HighLight(true);
                    // Only the first cell's target is stored; Release gets this one point for the
                    // whole piece.
                    if (i == 0)
                    {
                        lastHitPosition = hitBG.collider.transform.position;
                    }
                }
                else
                {
                    // One taken cell ends the loop. Cells lit earlier in this loop are cleared
                    // just below.
                    allHit = false;
                    break;
                }
            }
            else
            {
                allHit = false;
                break;
            }
        }

        // Highlights are shown only when the whole piece fits, never just part of it.
        if (!allHit)
        {
            foreach (HexaBlock bg in allBackgroundBlock)
            {
                bg.HighLight(false);
            }
        }
        allHitRecord = allHit;

    }

    /// <summary>
    /// Drops the held piece at lastHitPosition if the last RayCheck passed, or otherwise calls
    /// Reset on it. It then clears the drag state and checks for a win.
    /// </summary>
    private void ReleaseChild()
    {
        if (target == null)
        {
            return;
        }

        // Layers are restored before CheckForWin, whose HexaBlockMask rays have to see the piece
        // that was just dropped.
        for (int i = 0; i < child.Length; i++)
        {
            child[i].gameObject.layer = 9;
        }

        // This is the result of the last RayCheck, which only ran on frames where the ground ray
        // hit.
        if (allHitRecord)
        {
            hexaBlockRoot.Release(lastHitPosition);
            Global.soundManager.BlockReleaseSfx();
        }
        else
        {
            hexaBlockRoot.Reset();
            Global.soundManager.BlockResetSfx();
        }

        // Clearing these allows the next touch-down to start a new drag.
        target = null;
        isDragging = false;

        CheckForWin();
    }

    /// <summary>
    /// Casts down over every background cell and treats the level as won when each one has a block
    /// above it. With no background cells, allOnTop stays true and any release wins.
    /// </summary>
    private void CheckForWin()
    {
        bool allOnTop = true;
        for (int i = 0; i < allBackgroundBlock.Length; i++)
        {
            Vector3 checkPosition = allBackgroundBlock[i].transform.position;
            // Uses the same height and ray length as RayCheck: from 20 downward for 50.
            checkPosition.y = 20f;
            RaycastHit hit;
            // A single uncovered cell keeps allOnTop false.
            if (!Physics.Raycast(checkPosition, Vector3.down, out hit, 50f, HexaBlockMask))
            {
                allOnTop = false;
            }
        }

        // On a win it shows winObj, calls FinishNow on every piece, turns this component off and
        // calls Winner on the UIAnimation it finds.
        if (allOnTop)
        {
            winObj.SetActive(true);
            foreach (HexaBlockRoot root in allHexaBlockRoot)
            {
                root.FinishNow();
            }
            // Disabling the component stops Update, so no further drags start after a win.
            enabled = false;

            UIAnimation uiAnim = FindObjectOfType<UIAnimation>();
            uiAnim.Winner();
        }
    }
}
