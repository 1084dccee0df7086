/*
 * Runs the character create/edit screen. Name fields are edited through the on-screen keyboard,
 * race is cycled through six sprites, and Confirm writes the profile to CommonScript and returns
 * to the menu. While a keyboard is open, Update copies its text each frame into the player
 * profile, the labels and the badge, trimming it to length. UpdateBadgeName then re-centers the
 * badge after every change.
 */
using System;
using UnityEngine;

public class CustomizeCharacter : MonoBehaviour
{
    private TouchScreenKeyboard keyboard;

    public tk2dTextMesh txtTitle;
    public tk2dTextMesh txtCreate;
    public tk2dSprite sprRace;
    public tk2dTextMesh txtFirstName;
    public tk2dTextMesh txtLastName;
    public tk2dTextMesh txtFirstNameBadge;
    public tk2dTextMesh txtLastNameBadge;

    /// <summary>
    /// Which name, if any, the keyboard is editing; it starts at M_MAIN, so Update never touches
    /// the keyboard before one is opened.
    /// </summary>
    private int mode;
    private int M_MAIN = 0;
    private int M_FIRST = 1;
    private int M_LAST = 2;

    private string strName;

    private float text1W;
    private float text2W;
    private float textX;

    void Awake()
    {
        txtFirstName.text = CommonScript.i.player.forename;
        txtLastName.text = CommonScript.i.player.surename;
        
        sprRace.SetSprite(CommonScript.i.player.raceSprite[CommonScript.i.player.race]);
        UpdateBadgeName();
    }

    void OnEnable()
    {
        if (!CommonScript.i.GetBool("CharacterCreated"))
        {
            txtTitle.text = LocalizationManager.i.GetText("CREATE_CHARACTER");
            txtCreate.text = LocalizationManager.i.GetText("CREATE");
        }
        else
        {
            txtTitle.text = LocalizationManager.i.GetText("EDIT_CHARACTER");
            txtCreate.text = LocalizationManager.i.GetText("EDIT");
        }
    }

    public void IsCreating(bool create)
    {
        if (create)
        {
            txtTitle.text = "CREATE CHARACTER";
            txtCreate.text = "CREATE";
        }
        else
        {
            txtTitle.text = "EDIT CHARACTER";
            txtCreate.text = "EDIT";
        }
    }

    // Update is called once per frame
    void Update()
    {
        // First names are cut to 7 characters; writing the trimmed text back to the keyboard
        // removes the extra characters from the input field too.
        if (mode == M_FIRST && keyboard.active)
        {
            strName = keyboard.text;
            if (strName.Length > 7)
            {
                strName = strName.Substring(0, 7);
            }
            CommonScript.i.player.forename = strName;
            txtFirstName.text = strName;
            txtFirstNameBadge.text = strName;
            keyboard.text = strName;
        }
        else if (mode == M_LAST && keyboard.active)
        {
            // Surnames are upper-cased and cut to 3 characters, e.g. "smith" becomes "SMI".
            strName = keyboard.text.ToUpper();
            if (strName.Length > 3)
            {
                strName = strName.Substring(0, 3);
            }
            CommonScript.i.player.surename = strName;
            txtLastName.text = strName;
            txtLastNameBadge.text = strName;
            keyboard.text = strName;
        }
        UpdateBadgeName();
    }

    public void FirstNameClicked()
    {
        mode = M_FIRST;
        keyboard = TouchScreenKeyboard.Open(txtFirstName.text, TouchScreenKeyboardType.NamePhonePad);
    }

    public void LastNameClicked()
    {
        mode = M_LAST;
        keyboard = TouchScreenKeyboard.Open(txtLastName.text, TouchScreenKeyboardType.NamePhonePad);
    }

    /// <summary>
    /// Race indexes run 0..5 and wrap at both ends.
    /// </summary>
    public void NextRace()
    {
        CommonScript.i.player.race++;
        if (CommonScript.i.player.race > 5)
        {
            CommonScript.i.player.race = 0;
        }
        sprRace.SetSprite(CommonScript.i.player.raceSprite[CommonScript.i.player.race]);
    }

    public void PreviousRace()
    {
        CommonScript.i.player.race--;
        if (CommonScript.i.player.race < 0)
        {
            CommonScript.i.player.race = 5;
        }
        sprRace.SetSprite(CommonScript.i.player.raceSprite[CommonScript.i.player.race]);
    }

    public void Confirm()
    {
        CommonScript.i.player.forename = txtFirstName.text;
        CommonScript.i.player.surename = txtLastName.text;
        CommonScript.i.SavePlayerProfile();

        CommonScript.i.UpdatePlayerTexture();

        CommonScript.i.menuController.txtForename.text = txtFirstName.text;
        CommonScript.i.menuController.txtSurename.text = txtLastName.text;

        CommonScript.i.menuController.UpdateHUDValues();

        // On first creation, hides this screen, shows the main menu buttons, saves the created
        // flag and stores lastReward as one day before now; later edits just go back.
        if (!CommonScript.i.GetBool("CharacterCreated"))
        {
            CommonScript.i.menuController.customizeCharacter.gameObject.SetActive(false);
            CommonScript.i.menuController.menuBtns.gameObject.SetActive(true);
            CommonScript.i.menuController.mode = MenuController.MODE_MAIN_MENU;
            CommonScript.i.SaveBool("CharacterCreated", true);
            CommonScript.i.SaveDateTime("lastReward", DateTime.Now.AddDays(-1));
        }
        else
        {
            CommonScript.i.menuController.BackClicked();
        }
    }

    /// <summary>
    /// Example: widths 2 and 1 give textX = 2 - 1.5 = 0.5; with the first name ending and the
    /// surname starting at textX, the pair spans -1.5..1.5 and is centered on 0.
    /// </summary>
    private void UpdateBadgeName()
    {
        txtFirstNameBadge.text = CommonScript.i.player.forename;
        txtLastNameBadge.text = " " + CommonScript.i.player.surename;

        text1W = txtFirstNameBadge.GetEstimatedMeshBoundsForString(txtFirstNameBadge.text).size.x;
        text2W = txtLastNameBadge.GetEstimatedMeshBoundsForString(txtLastNameBadge.text).size.x;
        textX = text1W - (text1W + text2W) / 2; 

        txtFirstNameBadge.transform.localPosition = new Vector3(textX, txtFirstNameBadge.transform.localPosition.y, txtFirstNameBadge.transform.localPosition.z);
        txtLastNameBadge.transform.localPosition = new Vector3(textX, txtLastNameBadge.transform.localPosition.y, txtLastNameBadge.transform.localPosition.z);
    }
}
