/*
 * Runs the outfit customization screen. It previews caps, shirts, shorts and shoes from
 * CommonScript.i.customizeData, plus wristband, sock and skin colors, on a player model, and lets
 * the player equip or buy the four outfit items. Each Next/Prev call moves a local preview index,
 * passes the chosen entry to CommonScript.i.SetClothColor and then calls UpdatePlayerTexture,
 * which reapplies the shared texture and refreshes the buttons. Confirm methods compare the
 * preview index with the committed index in CommonScript before spending money, marking ownership
 * and saving. Update also reads mouse or touch each frame to drag the menu sideways, springing it
 * back when released past its bounds.
 */
using UnityEngine;

public class Customize : MonoBehaviour
{
    /// <summary>
    /// Button sprites and labels, indexed 0 cap, 1 shirt, 2 shorts, 3 shoes, as UpdateButtons fills
    /// them.
    /// </summary>
    public tk2dSlicedSprite[] sprBtn;
    public tk2dTextMesh[] txtBtn;

    /// <summary>
    /// Preview indexes into customizeData; they only become the worn item when a Confirm method or
    /// SetSlamOutfit writes them into CommonScript.
    /// </summary>
    private int capSelected;
    private int shirtSelected;
    private int shortsSelected;
    /// <summary>
    /// Wristband, sock and skin indexes cycle through color arrays; nothing in this class writes
    /// them into CommonScript or saves them.
    /// </summary>
    private int wristbandSelected;
    private int socksSelected;
    private int shoesSelected;
    public SlamOutfitButton[] slamButton;

    /// <summary>
    /// Allowed range for transform.localPosition.x while dragging, computed in Awake from the
    /// screen width.
    /// </summary>
    private float menuMinX;
    private float menuMaxX;
    /// <summary>
    /// Menu x at the moment the touch ended, and the 0..1 progress of the snap-back animation that
    /// starts from it.
    /// </summary>
    [HideInInspector] public float menuReleasePosX;
    [HideInInspector] public float menuScrollAnim;

    /// <summary>
    /// Divisor that turns pixel drag into menu movement; it grows when the menu is dragged past a
    /// bound, so overscroll feels heavier.
    /// </summary>
    private float scrollDumper;
    private bool updateScroll = true;

    /// <summary>
    /// Current and previous pointer positions in pixels; -1,-1 marks "no touch" so UpdateMenuScroll
    /// can tell dragging from release.
    /// </summary>
    [HideInInspector] public Vector2 touchPos;
    [HideInInspector] public Vector2 lastTouchPos;

    /// <summary>
    /// Total width of the scrollable content in local units, and the margin kept at each end.
    /// </summary>
    private float menuContentWidth = 18.8213f;
    private float menuSpacing = 0.2f;

    /// <summary>
    /// Price for any cap, shirt, shorts or shoes not yet owned.
    /// </summary>
    private int customizeCost = 1000;

    int skinSelected;

    void Awake()
    {
        // Example with width 1280: menuMaxX = -(6.4 - 0.2) = -6.2, and menuMinX = -6.2 - 18.8213 -
        // 0.4 + 12.8 = -12.6213, so the menu can slide about 6.4 units left.
        menuMaxX = -(CommonScript.i.width / 200f - menuSpacing);
        menuMinX = menuMaxX - menuContentWidth - menuSpacing * 2 + CommonScript.i.width / 100f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Assigns the current texture to the model and sets the button states on first show.
        UpdatePlayerTexture();
    }

    void OnEnable()
    {
        // Copies the committed outfit into the preview indexes and reapplies its colors, dropping
        // any preview left over from the last visit.
        capSelected = CommonScript.i.capSelected;
        shirtSelected = CommonScript.i.shirtSelected;
        shortsSelected = CommonScript.i.shortsSelected;
        shoesSelected = CommonScript.i.shoesSelected;

        CommonScript.i.SetClothColor(1, CommonScript.i.customizeData[capSelected]);
        CommonScript.i.SetClothColor(0, CommonScript.i.customizeData[shirtSelected]);
        CommonScript.i.SetClothColor(4, CommonScript.i.customizeData[shortsSelected]);
        CommonScript.i.SetClothColor(3, CommonScript.i.customizeData[shoesSelected]);
        UpdatePlayerTexture();
    }

    void OnDisable()
    {
        // Restores the committed outfit on the model when the screen closes, so an unconfirmed
        // preview does not stay visible elsewhere.
        capSelected = CommonScript.i.capSelected;
        shirtSelected = CommonScript.i.shirtSelected;
        shortsSelected = CommonScript.i.shortsSelected;
        shoesSelected = CommonScript.i.shoesSelected;

        CommonScript.i.SetClothColor(1, CommonScript.i.customizeData[capSelected]);
        CommonScript.i.SetClothColor(0, CommonScript.i.customizeData[shirtSelected]);
        CommonScript.i.SetClothColor(4, CommonScript.i.customizeData[shortsSelected]);
        CommonScript.i.SetClothColor(3, CommonScript.i.customizeData[shoesSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Moves the menu by the pointer delta while dragging, and after release eases it back inside
    /// [menuMinX, menuMaxX].
    /// </summary>
    void UpdateMenuScroll()
    {
        if (!updateScroll) return;
        // Both positions must be valid, so the first frame of a new touch (last still -1) does not
        // jump by the distance from -1.
        if (touchPos.x >= 0 && lastTouchPos.x >= 0)
        {
            // Example: 0.1 units past menuMaxX gives 110 + 0.1 * 500 = 160, so a 16-pixel drag
            // moves 0.1 units instead of about 0.145.
            scrollDumper = 100 + 10;
            if (transform.localPosition.x < menuMinX)
            {
                scrollDumper += Mathf.Abs(menuMinX - transform.localPosition.x) * 500;
            }
            else if (transform.localPosition.x > menuMaxX)
            {
                scrollDumper += Mathf.Abs(transform.localPosition.x - menuMaxX) * 500;
            }
            transform.Translate((touchPos.x - lastTouchPos.x) / scrollDumper, 0, 0);
        }

        // Only after release; menuScrollAnim rises by 3 per second, and SmoothStep clamps at 1, so
        // the snap-back takes about a third of a second.
        if (touchPos == -Vector2.one && lastTouchPos == -Vector2.one)
        {
            if (transform.localPosition.x > menuMaxX)
            {
                menuScrollAnim += Time.deltaTime * 3;
                transform.localPosition = new Vector3(Mathf.SmoothStep(menuReleasePosX, menuMaxX, menuScrollAnim), transform.localPosition.y, transform.localPosition.z);
            }
            else if (transform.localPosition.x < menuMinX)
            {
                menuScrollAnim += Time.deltaTime * 3;
                transform.localPosition = new Vector3(Mathf.SmoothStep(menuReleasePosX, menuMinX, menuScrollAnim), transform.localPosition.y, transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Runs before UpdateMenuScroll each frame; mouse takes priority over the first touch.
    /// </summary>
    void UpdateInput()
    {
        lastTouchPos = touchPos;

        if (Input.GetMouseButton(0))
        {
            touchPos = Input.mousePosition;
        }
        else if (Input.touchCount > 0)
        {
            touchPos = Input.touches[0].position;
        }
        else if (touchPos.x >= 0)
        {
            touchPos = -Vector2.one;
            lastTouchPos = -Vector2.one;
            menuReleasePosX = transform.localPosition.x;
            menuScrollAnim = 0;
        }
    }

    void Update()
    {
        UpdateInput();

        // Arrow keys step through skin colors, the same as the skin buttons.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SkinNext();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SkinPrev();
        }

        UpdateMenuScroll();
    }

    /// <summary>
    /// Wraps to 0 past the end, then skips any entry tied to a cup (slamID &gt;= 0) whose
    /// Completition is 0 or less by recursing to the next one; slot 1 of SetClothColor is the cap.
    /// </summary>
    public void CapNext()
    {
        capSelected++;
        if (capSelected >= CommonScript.i.customizeData.Length)
        {
            capSelected = 0;
        }

        if (CommonScript.i.customizeData[capSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[capSelected].slamID].Completition <= 0)
        {
            CapNext();
            return;
        }

        CommonScript.i.SetClothColor(1, CommonScript.i.customizeData[capSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Mirror of CapNext: wraps from 0 to the last entry and skips locked cup entries moving
    /// backward.
    /// </summary>
    public void CapPrev()
    {
        capSelected--;
        if (capSelected < 0)
        {
            capSelected = CommonScript.i.customizeData.Length - 1;
        }

        if (CommonScript.i.customizeData[capSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[capSelected].slamID].Completition <= 0)
        {
            CapPrev();
            return;
        }

        CommonScript.i.SetClothColor(1, CommonScript.i.customizeData[capSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Same stepping and cup-lock skipping as CapNext, applied to clothing slot 0.
    /// </summary>
    public void ShirtNext()
    {
        shirtSelected++;
        if (shirtSelected >= CommonScript.i.customizeData.Length)
        {
            shirtSelected = 0;
        }

        if (CommonScript.i.customizeData[shirtSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shirtSelected].slamID].Completition <= 0)
        {
            ShirtNext();
            return;
        }

        CommonScript.i.SetClothColor(0, CommonScript.i.customizeData[shirtSelected]);
        UpdatePlayerTexture();
    }

    public void ShirtPrev()
    {
        shirtSelected--;
        if (shirtSelected < 0)
        {
            shirtSelected = CommonScript.i.customizeData.Length - 1;
        }

        if (CommonScript.i.customizeData[shirtSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shirtSelected].slamID].Completition <= 0)
        {
            ShirtPrev();
            return;
        }

        CommonScript.i.SetClothColor(0, CommonScript.i.customizeData[shirtSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Steps the shorts preview; uses clothing slot 4 and the same wrap and lock rules as CapNext.
    /// </summary>
    public void TrousersNext()
    {
        shortsSelected++;
        if (shortsSelected >= CommonScript.i.customizeData.Length)
        {
            shortsSelected = 0;
        }

        if (CommonScript.i.customizeData[shortsSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shortsSelected].slamID].Completition <= 0)
        {
            TrousersNext();
            return;
        }

        CommonScript.i.SetClothColor(4, CommonScript.i.customizeData[shortsSelected]);
        UpdatePlayerTexture();
    }

    public void TrousersPrev()
    {
        shortsSelected--;
        if (shortsSelected < 0)
        {
            shortsSelected = CommonScript.i.customizeData.Length - 1;
        }

        if (CommonScript.i.customizeData[shortsSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shortsSelected].slamID].Completition <= 0)
        {
            TrousersPrev();
            return;
        }

        CommonScript.i.SetClothColor(4, CommonScript.i.customizeData[shortsSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Steps the shoes preview; uses clothing slot 3 and the same wrap and lock rules as CapNext.
    /// </summary>
    public void ShoesNext()
    {
        shoesSelected++;
        if (shoesSelected >= CommonScript.i.customizeData.Length)
        {
            shoesSelected = 0;
        }

        if (CommonScript.i.customizeData[shoesSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shoesSelected].slamID].Completition <= 0)
        {
            ShoesNext();
            return;
        }

        CommonScript.i.SetClothColor(3, CommonScript.i.customizeData[shoesSelected]);
        UpdatePlayerTexture();
    }

    public void ShoesPrev()
    {
        shoesSelected--;
        if (shoesSelected < 0)
        {
            shoesSelected = CommonScript.i.customizeData.Length - 1;
        }

        if (CommonScript.i.customizeData[shoesSelected].slamID >= 0 && CommonScript.i.cupData[CommonScript.i.customizeData[shoesSelected].slamID].Completition <= 0)
        {
            ShoesPrev();
            return;
        }

        CommonScript.i.SetClothColor(3, CommonScript.i.customizeData[shoesSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Cycles through shirtColors with no lock or price check and applies it to slot 2.
    /// </summary>
    public void WristbandNext()
    {
        wristbandSelected++;
        if (wristbandSelected >= CommonScript.i.shirtColors.Length)
        {
            wristbandSelected = 0;
        }

        CommonScript.i.SetClothColor(2, CommonScript.i.shirtColors[wristbandSelected]);
        UpdatePlayerTexture();
    }

    public void WristbandPrev()
    {
        wristbandSelected--;
        if (wristbandSelected < 0)
        {
            wristbandSelected = CommonScript.i.shirtColors.Length - 1;
        }

        CommonScript.i.SetClothColor(2, CommonScript.i.shirtColors[wristbandSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Cycles through shirtColors with no lock or price check and applies it to slot 5.
    /// </summary>
    public void SocksNext()
    {
        socksSelected++;
        if (socksSelected >= CommonScript.i.shirtColors.Length)
        {
            socksSelected = 0;
        }

        CommonScript.i.SetClothColor(5, CommonScript.i.shirtColors[socksSelected]);
        UpdatePlayerTexture();
    }

    public void SocksPrev()
    {
        socksSelected--;
        if (socksSelected < 0)
        {
            socksSelected = CommonScript.i.shirtColors.Length - 1;
        }

        CommonScript.i.SetClothColor(5, CommonScript.i.shirtColors[socksSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Cycles through skinColors and applies it to slot 6; no lock or price applies.
    /// </summary>
    public void SkinNext()
    {
        skinSelected++;
        if (skinSelected >= CommonScript.i.skinColors.Length)
        {
            skinSelected = 0;
        }

        CommonScript.i.SetClothColor(6, CommonScript.i.skinColors[skinSelected]);
        UpdatePlayerTexture();
    }

    public void SkinPrev()
    {
        skinSelected--;
        if (skinSelected < 0)
        {
            skinSelected = CommonScript.i.skinColors.Length - 1;
        }

        CommonScript.i.SetClothColor(6, CommonScript.i.skinColors[skinSelected]);
        UpdatePlayerTexture();
    }

    /// <summary>
    /// Gives every child of "player" whose name contains "lod" (any case) the shared
    /// CommonScript.i.texture2d, so all detail levels show the same colors, then refreshes the
    /// buttons.
    /// </summary>
    private void UpdatePlayerTexture()
    {
        Material mat;
        foreach(Transform child in transform.Find("player"))
        {
            if(child.name.ToLower().Contains("lod"))
            {
                // Renderer.material returns this renderer's own material instance, so the change
                // affects only this model.
                mat = child.gameObject.GetComponent<Renderer>().material;
                mat.SetTexture("_MainTex", CommonScript.i.texture2d);
            }
        }

        UpdateButtons();
    }

    public void SetSlamOutfit1()
    {
        SetSlamOutfit(0);
    }

    public void SetSlamOutfit2()
    {
        SetSlamOutfit(1);
    }

    public void SetSlamOutfit3()
    {
        SetSlamOutfit(2);
    }

    public void SetSlamOutfit4()
    {
        SetSlamOutfit(3);
    }

    /// <summary>
    /// Equips the full outfit for a completed cup. Example: _slam 2 checks cupData[14] and sets all
    /// four items to customizeData[12]. This commits and saves at once, with no price and no
    /// ownership flag.
    /// </summary>
    private void SetSlamOutfit(int _slam)
    {
        if (CommonScript.i.cupData[12 + _slam].Completition <= 0)
        {
            return;
        }

        capSelected = 10 + _slam;
        shirtSelected = 10 + _slam;
        shortsSelected = 10 + _slam;
        shoesSelected = 10 + _slam;

        CommonScript.i.capSelected = capSelected;
        CommonScript.i.shirtSelected = shirtSelected;
        CommonScript.i.shortsSelected = shortsSelected;
        CommonScript.i.shoesSelected = shoesSelected;

        CommonScript.i.SetClothColor(1, CommonScript.i.customizeData[capSelected]);
        CommonScript.i.SetClothColor(0, CommonScript.i.customizeData[shirtSelected]);
        CommonScript.i.SetClothColor(4, CommonScript.i.customizeData[shortsSelected]);
        CommonScript.i.SetClothColor(3, CommonScript.i.customizeData[shoesSelected]);
        UpdatePlayerTexture();
        CommonScript.i.SaveCustomizeData();
    }

    public void ActivateScroll()
    {
        updateScroll = true;
    }

    public void DeactivateScroll()
    {
        updateScroll = false;
    }

    /// <summary>
    /// Each of the four buttons shows "USING" if the preview equals the committed item, "USE" if
    /// that item's ownership flag is 1, otherwise the orange price button.
    /// </summary>
    void UpdateButtons()
    {
        if (capSelected == CommonScript.i.capSelected)
        {
            sprBtn[0].SetSprite("retry_button");
            txtBtn[0].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[0].text = LocalizationManager.i.GetText("USING");
        }
        else if (CommonScript.i.caps[capSelected] == 1)
        {
            sprBtn[0].SetSprite("retry_button");
            txtBtn[0].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[0].text = LocalizationManager.i.GetText("USE");
        }
        else
        {
            sprBtn[0].SetSprite("quick_play_button_orange");
            txtBtn[0].color = Color.white;
            txtBtn[0].text = "$ 1 000";
        }

        if (shirtSelected == CommonScript.i.shirtSelected)
        {
            sprBtn[1].SetSprite("retry_button");
            txtBtn[1].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[1].text = LocalizationManager.i.GetText("USING");
        }
        else if (CommonScript.i.shirts[shirtSelected] == 1)
        {
            sprBtn[1].SetSprite("retry_button");
            txtBtn[1].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[1].text = LocalizationManager.i.GetText("USE");
        }
        else
        {
            sprBtn[1].SetSprite("quick_play_button_orange");
            txtBtn[1].color = Color.white;
            txtBtn[1].text = "$ 1 000";
        }

        if (shortsSelected == CommonScript.i.shortsSelected)
        {
            sprBtn[2].SetSprite("retry_button");
            txtBtn[2].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[2].text = LocalizationManager.i.GetText("USING");
        }
        else if (CommonScript.i.shorts[shortsSelected] == 1)
        {
            sprBtn[2].SetSprite("retry_button");
            txtBtn[2].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[2].text = LocalizationManager.i.GetText("USE");
        }
        else
        {
            sprBtn[2].SetSprite("quick_play_button_orange");
            txtBtn[2].color = Color.white;
            txtBtn[2].text = "$ 1 000";
        }

        if (shoesSelected == CommonScript.i.shoesSelected)
        {
            sprBtn[3].SetSprite("retry_button");
            txtBtn[3].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[3].text = LocalizationManager.i.GetText("USING");
        }
        else if (CommonScript.i.shoes[shoesSelected] == 1)
        {
            sprBtn[3].SetSprite("retry_button");
            txtBtn[3].color = new Color(0.57f, 0.57f, 0.57f, 1);
            txtBtn[3].text = LocalizationManager.i.GetText("USE");
        }
        else
        {
            sprBtn[3].SetSprite("quick_play_button_orange");
            txtBtn[3].color = Color.white;
            txtBtn[3].text = "$ 1 000";
        }
    }

    /// <summary>
    /// Does nothing if the cap is already worn. An owned cap is equipped at no cost. Otherwise 1000
    /// is charged if affordable, the cap is marked owned and equipped, and the money display
    /// updates; if not affordable, the no-money object is shown.
    /// </summary>
    public void ConfirmCap()
    {
        if (capSelected == CommonScript.i.capSelected)
        {
            return;
        }

        if (CommonScript.i.caps[capSelected] == 1)
        {
            CommonScript.i.capSelected = capSelected;
        }
        else
        {
            if (CommonScript.i.playerMoney >= customizeCost)
            {
                CommonScript.i.SpentMoney(customizeCost);
                CommonScript.i.AddStatistic("CAPS_BOUGHT");
                CommonScript.i.caps[capSelected] = 1;
                CommonScript.i.capSelected = capSelected;
                CommonScript.i.menuController.UpdatePlayerMoney();
            }
            else
            {
                CommonScript.i.menuController.objNoMoney.SetActive(true);
            }
        }

        // Saves and refreshes buttons in both the purchase and no-money paths; only the
        // already-worn case returns before this.
        CommonScript.i.SaveCustomizeData();
        UpdateButtons();
    }

    /// <summary>
    /// Same equip-or-buy flow as ConfirmCap for the shirt, counted under "SHIRTS_BOUGHT".
    /// </summary>
    public void ConfirmShirt()
    {
        if (shirtSelected == CommonScript.i.shirtSelected)
        {
            return;
        }

        if (CommonScript.i.shirts[shirtSelected] == 1)
        {
            CommonScript.i.shirtSelected = shirtSelected;
        }
        else
        {
            if (CommonScript.i.playerMoney >= customizeCost)
            {
                CommonScript.i.SpentMoney(customizeCost);
                CommonScript.i.AddStatistic("SHIRTS_BOUGHT");
                CommonScript.i.shirts[shirtSelected] = 1;
                CommonScript.i.shirtSelected = shirtSelected;
                CommonScript.i.menuController.UpdatePlayerMoney();
            }
            else
            {
                CommonScript.i.menuController.objNoMoney.SetActive(true);
            }
        }

        CommonScript.i.SaveCustomizeData();
        UpdateButtons();
    }

    /// <summary>
    /// Same equip-or-buy flow as ConfirmCap for shorts, counted under "SHORTS_BOUGHT".
    /// </summary>
    public void ConfirmShorts()
    {
        if (shortsSelected == CommonScript.i.shortsSelected)
        {
            return;
        }

        if (CommonScript.i.shorts[shortsSelected] == 1)
        {
            CommonScript.i.shortsSelected = shortsSelected;
        }
        else
        {
            if (CommonScript.i.playerMoney >= customizeCost)
            {
                CommonScript.i.SpentMoney(customizeCost);
                CommonScript.i.AddStatistic("SHORTS_BOUGHT");
                CommonScript.i.shorts[shortsSelected] = 1;
                CommonScript.i.shortsSelected = shortsSelected;
                CommonScript.i.menuController.UpdatePlayerMoney();
            }
            else
            {
                CommonScript.i.menuController.objNoMoney.SetActive(true);
            }
        }

        CommonScript.i.SaveCustomizeData();
        UpdateButtons();
    }

    /// <summary>
    /// Same equip-or-buy flow as ConfirmCap for shoes, counted under "SNEAKERS_BOUGHT".
    /// </summary>
    public void ConfirmShoes()
    {
        if (shoesSelected == CommonScript.i.shoesSelected)
        {
            return;
        }

        if (CommonScript.i.shoes[shoesSelected] == 1)
        {
            CommonScript.i.shoesSelected = shoesSelected;
        }
        else
        {
            if (CommonScript.i.playerMoney >= customizeCost)
            {
                CommonScript.i.SpentMoney(customizeCost);
                CommonScript.i.AddStatistic("SNEAKERS_BOUGHT");
                CommonScript.i.shoes[shoesSelected] = 1;
                CommonScript.i.shoesSelected = shoesSelected;
                CommonScript.i.menuController.UpdatePlayerMoney();
            }
            else
            {
                CommonScript.i.menuController.objNoMoney.SetActive(true);
            }
        }

        CommonScript.i.SaveCustomizeData();
        UpdateButtons();
    }
}
