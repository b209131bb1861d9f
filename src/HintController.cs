using UnityEngine;
using UnityEngine.UI;

//HintController: to get hint during playing game
//找出尚未吻合的六角磚塊，並將六角磚外框和底部區塊發光
public class HintController : MonoBehaviour
{
    private Text hintCountTxt;
    public LayerMask hexaBGMask;
    public GameObject hexaBGHintObj;
    public GameObject hexaBlockHintObj;
    
    public HexaBlockRoot[] allHexaBlockRoot;
    public HexaBlock[] allHexaBlock;
    public GameObject[] allParticle;
    private bool isBusy;
    private HexaBlockRoot lastHexaBlockRoot;
    private UIAnimation uiAnimation;
    /// <summary>
    /// Start overwrites this from PlayerPrefs, so 10 applies only before Start runs.
    /// </summary>
    private int hintCount = 10;

    private void Start()
    {
        //search for reference
        hintCountTxt = Global.canvasRoot.hintTxt;

        // This includes both background cells and draggable pieces. CreateParticleObject picks the
        // prefab by blockType.
        allHexaBlock = FindObjectsOfType<HexaBlock>();          //find All HexaBlock on scene
        allHexaBlockRoot = FindObjectsOfType<HexaBlockRoot>();  //find All allHexaBlockRoot on scene
        CreateParticleObject();
        
        uiAnimation = FindObjectOfType<UIAnimation>();

        // A fresh install starts with 5 hints.
        hintCount = PlayerPrefs.GetInt(Prefs.hint, 5);
        hintCountTxt.text = hintCount.ToString();
        Global.hintController = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GetHint();
        }

        //check busy if lastHexaBlockRoot is available
        //then check for positionmatch, if positionmatched, disable All Hint, and busy set to false 
        if (isBusy && lastHexaBlockRoot.positionMatched)
        {
            DisableAllHint();
            isBusy = false;
        }
    }

    private void CreateParticleObject()
    {
        foreach (HexaBlock block in allHexaBlock)
        {
            GameObject prefab = block.blockType == BlockType.background ? hexaBGHintObj : hexaBlockHintObj;
            GameObject spawnObject = Instantiate(prefab, block.transform);
            spawnObject.transform.localScale = Vector3.one;
            spawnObject.transform.localPosition = Vector3.zero;
            block.AssignHint(spawnObject);
            block.ActivateHint(false);
        }
    }

    public void GetHint()
    {
        //busy while the current hint is still shown
        if (isBusy)
        {
            return;
        }

        //if no hint
        if (hintCount <= 0)
        {
            uiAnimation.CommonToAd();

            return;
        }

        foreach (HexaBlockRoot root in allHexaBlockRoot)
        {
            //find block are not matched
            if (!root.positionMatched)
            {
                isBusy = true;
                lastHexaBlockRoot = root;
                //create ray check
                for (int i = 0; i < root.allHexaBlock.Length; i++)
                {
                    //highlight block with Hexa block with hint script & hexaBlockHintObj
                    root.allHexaBlock[i].ActivateHint(true);

                    RaycastHit hit;
                    // The matchTarget position plus each piece's localPosition gives where that
                    // piece sits once matched. The root's rotation and scale are not applied.
                    Vector3 childPosition = root.matchTarget.position + root.allHexaBlock[i].transform.localPosition;
                    childPosition.y = 20f;
                    if (Physics.Raycast(childPosition, Vector3.down, out hit, 50f, hexaBGMask))
                    {
                        //get the collision object, and render the background highlight
                        hit.collider.GetComponent<HexaBlock>().ActivateHint(true);
                    }
                }
                break;
            }
        }

        //every block is matched: nothing to show, so no hint is spent
        if (!isBusy)
        {
            return;
        }

        //decrease hint and save the player prefs data
        hintCount--;
        // The count is saved at once, so hints spent persist across scenes and restarts.
        PlayerPrefs.SetInt(Prefs.hint, hintCount);
        hintCountTxt.text = hintCount.ToString();

        Global.soundManager.HintSfx();
    }

    //disable all highlights when the hinted block is matched, 關閉六角磚塊外框和底部區塊的發光
    private void DisableAllHint()
    {
        foreach (HexaBlock block in allHexaBlock)
        {
            block.ActivateHint(false);
        }
    }

    public void AddHint(int amount)
    {
        // There is no upper bound. A negative amount can take the count to zero or below, which
        // GetHint then treats as no hints left.
        hintCount += amount;
        PlayerPrefs.SetInt(Prefs.hint, hintCount);
        hintCountTxt.text = hintCount.ToString();
    }
}
