/*
 * Runs three menu views from one camera object: a swipeable row of penguin characters, a
 * three-chest carousel for buying random suits, and a row of penguins that rise into view on the
 * settings screen. Start builds every penguin and chest instance once and hides them, and the
 * On...Handle, On...Leave and Toggle...BG methods show, reset and hide them as the menu changes.
 * Update reads one pointer each frame and, by the game manager's menu state, sends it to the chest
 * carousel, the opened-chest penguin drag or the character scroller. OnOpenBox moves the chosen
 * chest and, through AnimateOpen, hands this object to the chest's Open; RunOpenAnimations then
 * ends in FinishedRay, which handles duplicates.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start and Update use Zzz, charParent, charObject, settingsCharParent, the three chest prefabs,
/// gatchaParents (at least three slots) and settingCharObjects without null checks, so these must
/// be assigned before the scene starts.
/// </summary>
public class CameraItemHandle : MonoBehaviour
{
    /// <summary>
    /// Shown in the character view only after the row has settled on a penguin whose type is not
    /// enabled, and hidden again as soon as a drag begins.
    /// </summary>
    public GameObject Zzz;

    public GameObject charParent;
    public GameObject charObject;

    public GameObject charBG;

    public GameObject settingBG;

    public GameObject gatchaBG;

    public GameObject circleRay;
    public GameObject circleRotate;

    /// <summary>
    /// One display penguin per suit type except None, in enum order; entry i sits at local x = i *
    /// charDistance, so moving charParent to x = -i * charDistance centres it.
    /// </summary>
    public List<GameObject> charObjects;
    public Transform settingsCharParent;
    /// <summary>
    /// Children of settingsCharParent; Start lowers each by settingPenguinHeight and
    /// ToggleSettingBG(true) raises it back by the same amount.
    /// </summary>
    private List<GameObject> settingCharPlacements;
    /// <summary>
    /// Start appends one settings penguin per placement, in placement order, until the placements
    /// or the suit types run out.
    /// </summary>
    public List<GameObject> settingCharObjects;

    public Vector3 clickPosition;
    public Vector3 dragPosition;
    /// <summary>
    /// charParent's x at the moment of a press, so a drag moves the row relative to where it was
    /// rather than from zero.
    /// </summary>
    public float originalCharPositionX;

    public float friction = 10;
    public Vector3 prevMousePos = Vector3.zero;
    /// <summary>
    /// Smoothed per-frame drag step in world units (0.8 of the newest step plus 0.2 of the old
    /// value); it drives coasting in the character view and the swing decision in the carousel.
    /// </summary>
    public float velocity;

    public float deltaX;

    /// <summary>
    /// Drag distance in world units on the previous frame, so deltaX is the step made this frame.
    /// </summary>
    public float prevX;
    /// <summary>
    /// Velocity state passed by ref to SmoothDamp while coasting; SmoothDamp overwrites it, so 0.3
    /// is only its first value.
    /// </summary>
    public float smoothVel = 0.3f;

    /// <summary>
    /// targetDiv is the snap x for charParent, a multiple of charDistance between -(count - 1) *
    /// charDistance and 0; currentDiv is the x being eased toward it.
    /// </summary>
    private float targetDiv;
    private float currentDiv;
    /// <summary>
    /// SmoothDamp velocity state for the snap easing; OnCharacterHandle zeroes it so no leftover
    /// speed carries into a new visit.
    /// </summary>
    private float smoothDiv = 0.2f;
    public float snapTimer;

    public float charDisplayHeight = 0.7f;

    public int currentSelectedChar;

    /// <summary>
    /// Index of the penguin last given the selected animation; starts at 0, matching the penguin
    /// OnCharacterHandle makes excited.
    /// </summary>
    private int prevAnimatingChar;

    /// <summary>
    /// Chest slot transforms; slot 1 is the centre, because whichever chest's key equals 1 is
    /// treated as selected, and slots 0 and 2 are the sides.
    /// </summary>
    public List<GameObject> gatchaParents;

    public GameObject gatchaBoxOpen;

    public GameObject gatchaBoxBasic;
    public GameObject gatchaBoxIce;
    public GameObject gatchaBoxGold;

    /// <summary>
    /// Slot index each chest sits at or is heading to; -1 until ResetChestsPos sets them to 0, 1
    /// and 2.
    /// </summary>
    private int gatchaBasicTarget = -1;
    private int gatchaIceTarget = -1;
    private int gatchaGoldTarget = -1;

    public GameObject penguinFlyTo;

    /// <summary>
    /// True from a successful purchase until OnGatchaLeave; while set, Update stops the carousel
    /// and forwards drags to currentPenguinGatcha.
    /// </summary>
    private bool gatchaBoxJustOpened;

    /// <summary>
    /// Chest in the centre slot; otherBoxOne and otherBoxTwo are the side chests that OnOpenBox
    /// shrinks away.
    /// </summary>
    private GatchaOpening gatchaBoxSelected;
    private GameObject otherBoxOne;
    private GameObject otherBoxTwo;

    private GameObject gatchaBasic;
    private GameObject gatchaIce;
    private GameObject gatchaGold;

    private GameObject centerBox;

    /// <summary>
    /// Spacing between penguins in the row, and also the unit for snapping and for working out the
    /// selected index.
    /// </summary>
    public float charDistance = 4.0f;

    /// <summary>
    /// Camera pose captured in Start and restored by OnGatchaLeave.
    /// </summary>
    public Vector3 cameraOriginalPosition;

    public Quaternion cameraOriginalRotation;

    public PenguinGatcha currentPenguinGatcha;

    public PenguinSuit.Type suitFromChest;

    /// <summary>
    /// Counts finished settings rise tweens; ToggleSettingBG resets it so SettingCharPenguinIn
    /// starts again at the first penguin.
    /// </summary>
    private int pCount;

    void Awake()
    {
        charObjects = new List<GameObject>();
        settingCharPlacements = new List<GameObject>();
    }

    void Start()
    {

        Zzz.SetActive(false);

        cameraOriginalPosition = transform.position;
        cameraOriginalRotation = transform.rotation;

        // Iterating a Transform yields its direct children; lowering each now lets the relative
        // tween in ToggleSettingBG(true) bring it back to its placed height.
        foreach (Transform t in settingsCharParent)
        {
            if (t.gameObject != settingsCharParent.gameObject)
            {
                settingCharPlacements.Add(t.gameObject);
                t.gameObject.transform.localPosition -= new Vector3(0, settingPenguinHeight, 0);
            }
        }

        // cspIndex counts settings penguins made and charOIndex counts row penguins; they differ
        // once the placements run out.
        int cspIndex = 0;
        int charOIndex = 0;
        foreach (PenguinSuit.Type pType in System.Enum.GetValues(typeof(PenguinSuit.Type)))
        {
            // Skipping None leaves charObjects with one entry fewer than the enum has values.
            if (pType == PenguinSuit.Type.None)
                continue;
            GameObject newChar = Instantiate(charObject);
            newChar.GetComponent<PenguinDisplay>().Init(pType);
            newChar.SetActive(false);
            newChar.transform.SetParent(charParent.transform);

            // Example: with charDistance 4, the third penguin lands at local x 8, z 3, turned 140
            // degrees about Y.
            newChar.transform.localPosition = new Vector3(charOIndex * charDistance, 0, 3.0f);
            newChar.transform.localEulerAngles = new Vector3(0, 140, 0);
            charObjects.Add(newChar);
            charOIndex ++;

            // With 5 placements, the sixth and later suit types get a row penguin but no settings
            // penguin.
            if (settingCharPlacements.Count > cspIndex)
            {
                GameObject newSettingChar = Instantiate(charObject);
                newSettingChar.GetComponent<PenguinDisplay>().Init(pType);
                newSettingChar.SetActive(false);
                newSettingChar.transform.SetParent(settingCharPlacements[cspIndex].transform);
                newSettingChar.transform.localPosition = new Vector3(0, 0, 0);
                newSettingChar.transform.localEulerAngles = new Vector3(0, 0, 0);
                settingCharObjects.Add(newSettingChar);
                cspIndex ++;
            }
        }

        // Each chest is created once and hidden; OnGatchaHandle shows the three and OnGatchaLeave
        // hides them.
        gatchaIce = Instantiate(gatchaBoxIce);
        gatchaIce.SetActive(false);

        gatchaBasic = Instantiate(gatchaBoxBasic);
        gatchaBasic.SetActive(false);

        gatchaGold = Instantiate(gatchaBoxGold);
        gatchaGold.SetActive(false);

        // Basic starts as the selected, priced centre chest, the same layout ResetChestsPos sets
        // later.
        centerBox = gatchaBasic;
        gatchaBoxSelected = gatchaBasic.GetComponent<GatchaOpening>();
        selectedBoxPrice = gatchaBoxSelected.Cost();

        otherBoxOne = gatchaIce;
        otherBoxTwo = gatchaGold;

        GameUI.Instance.gatchaPanel.UpdateIconPlace(circleRay.transform.position);
    }

    /// <summary>
    /// Shows the character row scrolled to the first penguin: it resets every penguin's turn,
    /// excites index 0, fades the background in and zeroes the snap state, so Update's snapping
    /// starts from x 0 with no velocity.
    /// </summary>
    public void OnCharacterHandle()
    {
        foreach (GameObject c in charObjects)
        {
            c.transform.localEulerAngles = new Vector3(0, 140, 0);
            c.SetActive(true);
        }
            

        charObjects[0].GetComponent<PenguinDisplay>().SetExcited();

        charBG.SetActive(true);
        charBG.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
        targetDiv = 0;
        currentDiv = 0;
        smoothDiv = 0;
        charParent.transform.localPosition = new Vector3(0, charDisplayHeight, 0);
    }
    private int currentOpeningCost;

    public bool isDuplicateOpen;
    /// <summary>
    /// Charges gp.chestCost, and only when Purchase returns true does it draw a suit for
    /// gp.currentTier, unlock it and start the opening animation; a failed purchase changes nothing
    /// here.
    /// </summary>
    public void OnOpenBox(GatchaPanel gp)
    {
        if(GameManager.Instance.Purchase(gp.chestCost))
        {
            PenguinSuit.Type suit = PenguinData.Instance.GetChestPenguin(gp.currentTier);

            // Kept for FinishedRay, which refunds half of it when the suit was already owned.
            currentOpeningCost = gp.chestCost;

            // FinishedRay reads this result as "already owned" and pays out coins instead.
            isDuplicateOpen = PenguinSuit.Instance.UnlockType(suit);

            suitFromChest = suit;

            GameUI.Instance.gatchaPanel.UpdateGatchaCoinDisplay();
            GameUI.Instance.gatchaPanel.HideChestName();

            // Set before the tweens so that from the next frame Update stops moving the carousel
            // and routes input to the opened chest.
            gatchaBoxJustOpened = true;
            // The chosen chest slides to gatchaBoxOpen over 1.4 s and then calls AnimateOpen,
            // while the two side chests shrink to nothing in 0.5 s.
            gatchaBoxSelected.transform.DOMove(gatchaBoxOpen.transform.position, 1.4f).SetEase(Ease.OutCubic).OnComplete(AnimateOpen);
            otherBoxOne.transform.DOScale(0, 0.5f).SetEase(Ease.InBack);
            otherBoxTwo.transform.DOScale(0, 0.5f).SetEase(Ease.InBack);
        }
    }

    /// <summary>
    /// Tween callback that passes the fly target and this object to the selected chest's Open.
    /// </summary>
    public void AnimateOpen()
    {
        gatchaBoxSelected.Open(penguinFlyTo.transform, this);
    }

    /// <summary>
    /// Dereferences currentPenguinGatcha, so that field must be set before this runs; the ray grows
    /// over 0.5 s and then calls FinishedRay.
    /// </summary>
    public void RunOpenAnimations()
    {
        circleRay.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutCubic).OnComplete(FinishedRay);

        circleRotate.SetActive(true);
        currentPenguinGatcha.toggleRotate = true;

        GameUI.Instance.gatchaPanel.UpdateNames(currentPenguinGatcha.currentType);
    }

    /// <summary>
    /// For a duplicate, refunds half the chest cost with integer division (cost 1000 gives 500, 999
    /// gives 499) and clears the flag so the next open starts fresh; both paths bring back the buy
    /// controls.
    /// </summary>
    public void FinishedRay()
    {
        if (isDuplicateOpen)
        {
            int newAmount = currentOpeningCost / 2;
            GameUI.Instance.popUpPanel.BringInPopup("YOU HAVE THIS WOBBLER ALREADY, HERE ARE SOME COINS!", "HEY", true, newAmount);
            GameManager.Instance.UpdateWallet( newAmount);
            GameUI.Instance.gatchaPanel.UpdateGatchaCoinDisplay();
            isDuplicateOpen = false;
            GameUI.Instance.gatchaPanel.ShowBackAfterBuy();
        }
        else
        {
            GameUI.Instance.gatchaPanel.ShowBackAfterBuy();
        }
    }

    

    /// <summary>
    /// Puts ice, basic and gold on slots 0, 1 and 2 with their slot rotations, and makes basic the
    /// selected chest with its info and price, so a carousel left rotated starts over.
    /// </summary>
    public void ResetChestsPos()
    {
        gatchaIce.transform.position = gatchaParents[0].transform.position;
        gatchaIce.transform.rotation = gatchaParents[0].transform.rotation;
        gatchaIceTarget = 0;


        gatchaBasic.transform.position = gatchaParents[1].transform.position;
        gatchaBasic.transform.rotation = gatchaParents[1].transform.rotation;
        gatchaBasicTarget = 1;
        

        gatchaGold.transform.position = gatchaParents[2].transform.position;
        gatchaGold.transform.rotation = gatchaParents[2].transform.rotation;
        gatchaGoldTarget = 2;



        centerBox = gatchaBasic;
        gatchaBoxSelected = gatchaBasic.GetComponent<GatchaOpening>();
        GameUI.Instance.gatchaPanel.UpdateChestInfo(gatchaBoxSelected);
        selectedBoxPrice = gatchaBoxSelected.Cost();

        otherBoxOne = gatchaIce;
        otherBoxTwo = gatchaGold;
    }

    /// <summary>
    /// Shows the three chests on their home slots and grows them from their current scale: the
    /// centre chest to full size after 0.3 s, the sides to otherGatchaBoxScaleSize after 0.5 s.
    /// </summary>
    public void OnGatchaHandle()
    {

        gatchaBasic.SetActive(true);
        gatchaIce.SetActive(true);
        gatchaGold.SetActive(true);
        ResetChestsPos();

        GameUI.Instance.gatchaPanel.ShowBuyChest();

        gatchaBasic.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        gatchaIce.transform.DOScale(Vector3.one * Tunables.Instance.otherGatchaBoxScaleSize, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
        gatchaGold.transform.DOScale(Vector3.one * Tunables.Instance.otherGatchaBoxScaleSize, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
    }

    /// <summary>
    /// Clears chest input state, closes the selected chest, hides chests, ray and rotation, and
    /// restores the camera pose.
    /// </summary>
    public void OnGatchaLeave()
    {
        selectedChests = false;

        currentPenguinGatcha = null;

        gatchaBoxJustOpened = false;
        gatchaBoxSelected.Close();

        gatchaBasic.SetActive(false);
        gatchaIce.SetActive(false);
        gatchaGold.SetActive(false);

        circleRay.transform.localScale = Vector3.zero;
        circleRotate.SetActive(false);

        gameObject.transform.position = cameraOriginalPosition;
        gameObject.transform.rotation = cameraOriginalRotation;

        // Zero scale means the next OnGatchaHandle grows the chests from nothing.
        gatchaBasic.transform.localScale = Vector3.zero;
        gatchaIce.transform.localScale = Vector3.zero;

        gatchaGold.transform.localScale = Vector3.zero;
    }

    public void ToggleGatchaBG(bool t)
    {
        gatchaBG.SetActive(t);
    }

    public float settingPenguinHeight = 4.0f;
    /// <summary>
    /// Shows or hides the settings penguins; showing raises each placement while hiding snaps it
    /// back down, and each placement keeps the same rest height after any number of toggles.
    /// </summary>
    public void ToggleSettingBG(bool t)
    {
        pCount = 0;
        foreach (GameObject g in settingCharObjects)
        {
            g.SetActive(t);
        }
        for (int i = 0; i < settingCharPlacements.Count; i++)
        {
            GameObject g = settingCharPlacements[i];
            
            if(t)
            {
                // A relative rise of settingPenguinHeight, delayed 0.03 s per index (index 10
                // starts 0.3 s late); every tween lasts 1 s, so they finish in placement order,
                // which lets SettingCharPenguinIn use a running counter.
                g.transform.DOLocalMoveY(settingPenguinHeight, 1.0f).SetDelay(i * 0.03f).SetEase(Ease.OutBack).SetRelative().OnComplete(SettingCharPenguinIn);
            }
            else
            {
                // DOComplete(false) jumps any rise still running to its end without firing its
                // callback, so subtracting the height always returns the placement to its lowered
                // rest position, even when hidden mid-rise.
                g.transform.DOComplete(false);
                g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y - settingPenguinHeight, g.transform.localPosition.z);
            }
        }
        settingBG.SetActive(t);
    }

    /// <summary>
    /// The n-th finished rise rebinds the animator of the n-th settings penguin, restarting its
    /// animation as it arrives; extra completions only advance pCount.
    /// </summary>
    public void SettingCharPenguinIn()
    {
        if(settingCharObjects.Count > pCount)
        {
            PenguinDisplay p = settingCharObjects[pCount].GetComponent<PenguinDisplay>();
            p.animator.Rebind();
        }
        pCount++;
    }

    public void ToggleCharBG(bool c)
    {
        charBG.SetActive(c);
    }

    public void OnCharacterHandleLeave()
    {
        foreach (GameObject c in charObjects)
            c.SetActive(false);

        charBG.SetActive(false);
    }

    /// <summary>
    /// Wraps slot keys -1 to 3, the range of a target 0 to 2 plus or minus one, into 0 to 2: -1
    /// gives 2, 3 gives 0, 1 stays 1.
    /// </summary>
    private int GetProperKey(int k)
    {
        if (k == -1)
            return 2;

        return k % 3;
    }

    /// <summary>
    /// l is drag progress; the larger chest scales from the side size up to 1 while the smaller one
    /// shrinks the other way, and the chest info shows whichever is past halfway (l 0.6 shows
    /// larger).
    /// </summary>
    private void DealWithBoxSizes(float l, GameObject larger, GameObject smaller)
    {
        larger.transform.localScale = Vector3.Lerp(Vector3.one * Tunables.Instance.otherGatchaBoxScaleSize, Vector3.one, l);
        smaller.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * Tunables.Instance.otherGatchaBoxScaleSize, l);
        if(l > 0.5f)
        {
            GatchaOpening lGatcha = larger.GetComponent<GatchaOpening>();
            GameUI.Instance.gatchaPanel.UpdateChestInfo(lGatcha);
        }
        else
        {
            GatchaOpening sGatcha = smaller.GetComponent<GatchaOpening>();
            GameUI.Instance.gatchaPanel.UpdateChestInfo(sGatcha);
        }
    }

    /// <summary>
    /// Settles the scales after a release: the new centre grows to full size in 0.3 s with a light
    /// vibration, and it becomes the selected, priced chest; callers pass the chest whose target is
    /// now slot 1.
    /// </summary>
    private void AnimateBoxSizes(GameObject larger, GameObject smaller, GameObject other)
    {
        larger.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutSine).OnComplete(delegate { VibrationManager.Instance.TriggerLightImpact(); });
        smaller.transform.DOScale(Vector3.one * Tunables.Instance.otherGatchaBoxScaleSize, 0.3f).SetEase(Ease.OutSine);

        GatchaOpening lGatcha = larger.GetComponent<GatchaOpening>();
        GameUI.Instance.gatchaPanel.UpdateChestInfo(lGatcha);

        otherBoxOne = smaller;
        otherBoxTwo = other;
        gatchaBoxSelected = lGatcha;
        selectedBoxPrice = gatchaBoxSelected.Cost();
    }

    /// <summary>
    /// A positive dragX moves each chest from slot k toward k + 1, otherwise toward k - 1, by
    /// absDragX; Lerp clamps t, so dragging past 30% of the screen width leaves the chests on the
    /// next slots.
    /// </summary>
    private void RotateTheBoxes(float dragX, float absDragX)
    {
        if (dragX > 0)
        {
            gatchaBasic.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaBasicTarget)].transform.position, gatchaParents[GetProperKey(gatchaBasicTarget + 1)].transform.position, absDragX);
            gatchaIce.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaIceTarget)].transform.position, gatchaParents[GetProperKey(gatchaIceTarget + 1)].transform.position, absDragX);
            gatchaGold.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaGoldTarget)].transform.position, gatchaParents[GetProperKey(gatchaGoldTarget + 1)].transform.position, absDragX);

            // Targets stay a permutation of 0 to 2, so one chest is heading into the centre; it
            // grows while the chest leaving the centre shrinks. From the home layout a right drag
            // moves ice in and shrinks basic.
            if (GetProperKey(gatchaBasicTarget + 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaBasic, gatchaGold);
            }

            else if (GetProperKey(gatchaIceTarget + 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaIce, gatchaBasic);
            }

            else if (GetProperKey(gatchaGoldTarget + 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaGold, gatchaIce);
            }
        }
        // dragX of exactly 0 lands here, and absDragX 0 then keeps every chest on its own slot.
        if (dragX <= 0)
        {
            gatchaBasic.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaBasicTarget)].transform.position, gatchaParents[GetProperKey(gatchaBasicTarget - 1)].transform.position, absDragX);
            gatchaIce.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaIceTarget)].transform.position, gatchaParents[GetProperKey(gatchaIceTarget - 1)].transform.position, absDragX);
            gatchaGold.transform.position = Vector3.Lerp(gatchaParents[GetProperKey(gatchaGoldTarget)].transform.position, gatchaParents[GetProperKey(gatchaGoldTarget - 1)].transform.position, absDragX);

            if (GetProperKey(gatchaBasicTarget - 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaBasic, gatchaIce);
            }

            else if (GetProperKey(gatchaIceTarget - 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaIce, gatchaGold);
            }

            else if (GetProperKey(gatchaGoldTarget - 1) == 1)
            {
                DealWithBoxSizes(absDragX, gatchaGold, gatchaBasic);
            }
        }
    }

    /// <summary>
    /// Replays the excited animation on the penguin currently selected in the row.
    /// </summary>
    public void UpdateCurrentDisplayPenguin()
    {
        charObjects[currentSelectedChar].GetComponent<PenguinDisplay>().SetExcited();
    }

    /// <summary>
    /// Moves every target one slot up with wrap; the chest now aimed at slot 1 grows and the one
    /// that just left it (now slot 2) shrinks. Update tweens the positions afterwards.
    /// </summary>
    private void SwingRight()
    {
        gatchaBasicTarget = GetProperKey(gatchaBasicTarget + 1);
        gatchaIceTarget = GetProperKey(gatchaIceTarget + 1);
        gatchaGoldTarget = GetProperKey(gatchaGoldTarget + 1);

        if (GetProperKey(gatchaBasicTarget) == 1)
        {
            AnimateBoxSizes(gatchaBasic, gatchaGold, gatchaIce);
        }

        else if (GetProperKey(gatchaIceTarget) == 1)
        {
            AnimateBoxSizes(gatchaIce, gatchaBasic, gatchaGold);
        }

        else if (GetProperKey(gatchaGoldTarget) == 1)
        {
            AnimateBoxSizes(gatchaGold, gatchaIce, gatchaBasic);
        }    
    }

    /// <summary>
    /// Mirror of SwingRight: targets move one slot down, and the chest that left the centre, now in
    /// slot 0, is the one shrunk.
    /// </summary>
    private void SwingLeft()
    {
        gatchaBasicTarget = GetProperKey(gatchaBasicTarget - 1);
        gatchaIceTarget = GetProperKey(gatchaIceTarget - 1);
        gatchaGoldTarget = GetProperKey(gatchaGoldTarget - 1);

        if (GetProperKey(gatchaBasicTarget) == 1)
        {
            AnimateBoxSizes(gatchaBasic, gatchaIce, gatchaGold);
        }

        else if (GetProperKey(gatchaIceTarget) == 1)
        {
            AnimateBoxSizes(gatchaIce, gatchaGold, gatchaBasic);
        }

        else if (GetProperKey(gatchaGoldTarget) == 1)
        {
            AnimateBoxSizes(gatchaGold, gatchaBasic, gatchaIce);
        }    
    }

    /// <summary>
    /// Keeps the targets, re-grows the current centre chest and shrinks back the neighbour the drag
    /// had been enlarging: with isLeft true that is the chest in slot 0, which a positive drag
    /// moves inward, and Update passes true for a positive drag.
    /// </summary>
    private void SwingBack(bool isLeft)
    {
        gatchaBasicTarget = GetProperKey(gatchaBasicTarget);
        gatchaIceTarget = GetProperKey(gatchaIceTarget);
        gatchaGoldTarget = GetProperKey(gatchaGoldTarget);

        if (GetProperKey(gatchaBasicTarget) == 1)
        {
            if (isLeft)
            {
                AnimateBoxSizes(gatchaBasic, gatchaIce, gatchaGold);
            }
            else
            {
                AnimateBoxSizes(gatchaBasic, gatchaGold, gatchaIce);
            }
        }

        else if (GetProperKey(gatchaIceTarget) == 1)
        {
            if (isLeft)
            {
                AnimateBoxSizes(gatchaIce, gatchaGold, gatchaBasic);
            }
            else
            {
                AnimateBoxSizes(gatchaIce, gatchaBasic, gatchaGold);
            }
        }

        else if (GetProperKey(gatchaGoldTarget) == 1)
        {
            if (isLeft)
            {
                AnimateBoxSizes(gatchaGold, gatchaBasic, gatchaIce);
            }
            else
            {
                AnimateBoxSizes(gatchaGold, gatchaIce, gatchaBasic);
            }
        }
    }
    

    /// <summary>
    /// True from a press inside the accepted band until its release; only then does a release swing
    /// or settle the chests.
    /// </summary>
    private bool selectedChests;
    /// <summary>
    /// Signed pixel offset of the drag; lastDragDistanceAbs is its size as a fraction of 30% of the
    /// screen width.
    /// </summary>
    private float lastDragDistance;
    private float lastDragDistanceAbs;
    private bool goingLeft = true;

    /// <summary>
    /// Cost of the centre chest, refreshed whenever the selection changes; stored as an
    /// ObscuredInt.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt selectedBoxPrice = 1000;


    Vector3 vel = Vector3.zero;
    float rotateDampVel = 0.3f;

    /// <summary>
    /// Set at every press; false when the press began outside the accepted screen band, which
    /// blocks drag and release handling until the next press.
    /// </summary>
    private bool allowInput = true;

    private int prime;

    Vector3 inputPosition;
    private static TweenCallback at;

    void Update()
    {
        // The first touch wins; with no touches the mouse position is used.
        if (Input.touchCount > 0)
        {
            inputPosition = Input.GetTouch(0).position;
        }
        else
        {
            inputPosition = Input.mousePosition;
        }

        // Input is handled only in the play state or in the character or chest menus.
        if (GameManager.Instance.currentState != GameManager.State.Play && GameManager.Instance.currentMenuState != GameManager.MenuState.Character && GameManager.Instance.currentMenuState != GameManager.MenuState.Gatcha)
            return;

        if (!InputManager.Instance.allowInput)
            return;

        if (GameManager.Instance.currentMenuState == GameManager.MenuState.Gatcha && !gatchaBoxJustOpened)
        {
            // Carousel drags start only between 25% and 75% of screen height; on a 2000 px tall
            // screen that is 500 to 1500 px.
            float minH = Screen.height * 0.25f;
            float maxH = Screen.height * 0.75f;

            if (Input.GetMouseButtonDown(0))
            {
                if(inputPosition.y < minH || inputPosition.y > maxH)
                {
                    allowInput = false;
                }
                else
                {
                    allowInput = true;

                    clickPosition = inputPosition;
                    selectedChests = true;
                    GameUI.Instance.gatchaPanel.HideBuyChest();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {

                if(selectedChests && allowInput)
                {
                    selectedChests = false;
                    // A chest swings when drag fraction plus half the speed tops 0.5; a drag
                    // fraction of 0.4 with velocity 0.3 gives 0.4 + 0.15 = 0.55, so it swings,
                    // otherwise it springs back.
                    float absump = Mathf.Abs(velocity * 0.5f);

                    if (lastDragDistance > 0)
                    {
                        if (lastDragDistanceAbs + absump > 0.5)
                        {
                            SwingRight();
                        }
                        else
                        {
                            SwingBack(true);
                        }
                    }
                    else
                    {
                        if (lastDragDistanceAbs + absump > 0.5)
                        {
                            SwingLeft();
                        }
                        else
                        {
                            SwingBack(false);
                        }
                    }
                    GameUI.Instance.gatchaPanel.ShowBuyChest();
                    // After the swing every target is in 0 to 2, so each chest tweens straight
                    // onto its slot.
                    gatchaBasic.transform.DOMove(gatchaParents[gatchaBasicTarget].transform.position, 0.3f).SetEase(Ease.OutSine);
                    gatchaIce.transform.DOMove(gatchaParents[gatchaIceTarget].transform.position, 0.3f).SetEase(Ease.OutSine);
                    gatchaGold.transform.DOMove(gatchaParents[gatchaGoldTarget].transform.position, 0.3f).SetEase(Ease.OutSine);
                }

            }
            if (Input.GetMouseButton(0) && allowInput)
            {
                dragPosition = inputPosition;

                lastDragDistance = dragPosition.x - clickPosition.x;
                // Example: on a 1080 px wide screen, a 162 px drag gives 162 / 324 = 0.5.
                lastDragDistanceAbs = Mathf.Abs(lastDragDistance) / (Screen.width * 0.3f);

                // orthographicSize * aspect * 2 is the visible world width, so dividing by the
                // pixel width converts pixels to world units for the main camera.
                float worldScreenL = Camera.main.orthographicSize * Camera.main.aspect * 2;
                float dragDist = lastDragDistance * (worldScreenL / Camera.main.scaledPixelWidth);

                deltaX = dragDist - prevX;

                velocity = 0.8f * deltaX + .2f * velocity;

                prevX = dragDist;

                RotateTheBoxes(lastDragDistance, lastDragDistanceAbs);
            }
        }
        // With a chest open, the pixel offset from the press goes to the revealed penguin; the
        // else-if keeps the release frame from also counting as a drag.
        if (GameManager.Instance.currentMenuState == GameManager.MenuState.Gatcha && gatchaBoxJustOpened && currentPenguinGatcha != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                clickPosition = inputPosition;

                currentPenguinGatcha.OnDrag();
            }
            if (Input.GetMouseButtonUp(0))
            {
                currentPenguinGatcha.ReleasedDrag();
            }
            else if (Input.GetMouseButton(0))
            {
                dragPosition = inputPosition;
                float dragDist = dragPosition.x - clickPosition.x;

                currentPenguinGatcha.UpdateDrag(dragDist);
            }
        }
        else if (GameManager.Instance.currentMenuState == GameManager.MenuState.Character)
        {
            // Presses in the bottom 20% of the screen never start a row drag.
            float minH = Screen.height * 0.2f;
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.y < minH)
                {
                    allowInput = false;
                }
                else
                {
                    allowInput = true;

                    clickPosition = inputPosition;
                    originalCharPositionX = charParent.transform.localPosition.x;
                }
            }
            if (Input.GetMouseButton(0) && allowInput)
            {
                
                Zzz.SetActive(false);

                dragPosition = inputPosition;

                float dragDist = dragPosition.x - clickPosition.x;
                float worldScreenL = Camera.main.orthographicSize * Camera.main.aspect * 2;

                dragDist = dragDist * (worldScreenL / Camera.main.scaledPixelWidth);

                deltaX = dragDist - prevX;

                velocity = 0.8f * deltaX + .2f * velocity;

                // The row follows the pointer, offset from where it stood at the press.
                float newX = originalCharPositionX + dragDist;
                charParent.transform.localPosition = new Vector3(newX, charDisplayHeight, 0);

                prevX = dragDist;

                currentDiv = charParent.transform.localPosition.x;
                // Example: with 5 penguins and charDistance 4, x -9.1 rounds to -2 * 4 = -8, and
                // the clamp keeps targets within -16 to 0.
                targetDiv = Mathf.RoundToInt(currentDiv / charDistance) * charDistance;
                targetDiv = Mathf.Clamp(targetDiv, -(charObjects.Count - 1) * charDistance, 0);
            }
            else
            {
                // After release the row coasts while speed is above 0.2 world units per frame,
                // then eases onto targetDiv.
                if (Mathf.Abs(velocity) > 0.2f)
                {
                    // A step that would pass either end of the row stops the coasting at once
                    // instead of overshooting.
                    if (charParent.transform.localPosition.x + velocity > 0 || charParent.transform.localPosition.x + velocity < -(charObjects.Count - 1) * charDistance)
                    {
                        velocity = 0;
                    
                    }
                    else
                    {
                        velocity = Mathf.SmoothDamp(velocity, 0, ref smoothVel, 0.3f);
                    }
                    charParent.transform.localPosition += new Vector3(velocity, 0, 0);

                    currentDiv = charParent.transform.localPosition.x;
                    targetDiv = Mathf.RoundToInt(currentDiv / charDistance) * charDistance;
                    targetDiv = Mathf.Clamp(targetDiv, -(charObjects.Count - 1) * charDistance, 0);
                }
                else
                {
                    velocity = 0;

                    // Eases from the current x to the snap target over about 0.4 s, using
                    // smoothDiv as SmoothDamp's velocity state.
                    currentDiv = Mathf.SmoothDamp(currentDiv, targetDiv, ref smoothDiv, 0.4f);

                    charParent.transform.localPosition = new Vector3(currentDiv, charDisplayHeight, 0);

                    bool isEnabled = PenguinSuit.Instance.IsEnabledType(charObjects[currentSelectedChar].GetComponent<PenguinDisplay>().currentType);
                    if (!isEnabled)
                    {
                        Zzz.SetActive(true);
                    }
                    else
                    {
                        Zzz.SetActive(false);
                    }
                }

            }

            // While the row is pulled right of the first penguin, the selection is left as it is.
            if (charParent.transform.localPosition.x > 0)
                return;

            // Example: x -5.9 with charDistance 4 rounds -1.475 to -1, giving index 1.
            currentSelectedChar = Mathf.Abs( Mathf.RoundToInt(charParent.transform.localPosition.x / charDistance));
            currentSelectedChar = Mathf.Clamp(currentSelectedChar, 0, charObjects.Count - 1);

            if (currentSelectedChar != prevAnimatingChar)
            {
                VibrationManager.Instance.TriggerLightImpact();
                charObjects[currentSelectedChar].GetComponent<PenguinDisplay>().SetRotation(PenguinDisplay.RotState.Mid);
                // The previous penguin turns right or left depending on the scroll direction, then
                // drops to idle.
                if (currentSelectedChar > prevAnimatingChar)
                {
                    charObjects[prevAnimatingChar].GetComponent<PenguinDisplay>().SetRotation(PenguinDisplay.RotState.Right);
                }
                else
                {
                    charObjects[prevAnimatingChar].GetComponent<PenguinDisplay>().SetRotation(PenguinDisplay.RotState.Left);
                }

                charObjects[prevAnimatingChar].GetComponent<PenguinDisplay>().SetIdle();
                charObjects[currentSelectedChar].GetComponent<PenguinDisplay>().SetExcited();

                bool isUnlocked = PenguinSuit.Instance.IsUnlocked(charObjects[currentSelectedChar].GetComponent<PenguinDisplay>().currentType);
                // Shows the lock for a suit that is not unlocked, casting the row index directly
                // to the suit type.
                GameUI.Instance.iapPanel.ShowCharacterLock(!isUnlocked, (PenguinSuit.Type)currentSelectedChar);
                
                PenguinSuit.Instance.currentSelectedType = (PenguinSuit.Type)currentSelectedChar;

                prevAnimatingChar = currentSelectedChar;
            }
        }
    }
}
