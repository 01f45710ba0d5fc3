using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Shows one save slot as a folder pulled out of a filing cabinet, with load, save and delete
/// buttons.
/// </summary>
public class SaveFileDisplay : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro tabText;
    [SerializeField]
    private TextMeshPro progressText;
    [SerializeField]
    private SpriteRenderer image;
    [SerializeField]
    private RALNONOButton loadButton;
    [SerializeField]
    private RALNONOButton saveButton;
    [SerializeField]
    private RALNONOButton backButton;
    [SerializeField]
    private RALNONOButton deleteButton;

    [SerializeField]
    private SpriteRenderer folderFront;
    [SerializeField]
    private Sprite[] topFolderSprites;
    [SerializeField]
    private Sprite[] bottomFolderSprites;
    [SerializeField]
    private SpriteRenderer topFolderSpr;
    [SerializeField]
    private SpriteRenderer bottomFolderSpr;

    [SerializeField]
    private GameObject[] folderObjs;

    [SerializeField]
    private Vector2 offscreenPos;
    [SerializeField]
    private Vector3 onscreenPos;
    [SerializeField]
    private SpriteRenderer cabinetTop;
    [SerializeField]
    private SpriteRenderer drawerRails;

    [SerializeField]
    private float lerpSpeed;
    [SerializeField]
    private float folderOpenSpeed;
    [SerializeField]
    private Color folderOpenDarkColor;

    [SerializeField]
    private float tabTextDist;

    private int curSlot;
    private GameObject curFolderObj;
    private Vector3 folderReturnPt;

    private Vector3 cabinetTopStartPos;
    

    // Start is called before the first frame update
    void Start()
    {
        cabinetTopStartPos = cabinetTop.transform.localPosition;
    }

    // This is called when you select a file slot
    public void DisplaySave(int slot)
    {
        StartCoroutine(DisplayFile_Coroutine(slot));
    }

    /// <summary>
    /// Touch input stays off for the whole slide-in and is turned back on only after the folder has
    /// opened.
    /// </summary>
    private IEnumerator DisplayFile_Coroutine(int slot)
    {
        // Turn off input so that you can't touch anything while the file is being displayed
        RALNONOTouchProxy.SetTouchControlsEnabled(false);

        curSlot = slot;

        // Refreshed before anything moves so the folder slides in already showing this slot's text
        // and sprites.
        RefreshFileInfo();

        // Lower cabinet top down a bit so that it doesn't overlap the folder
        cabinetTop.transform.Translate(0, 0, 2);

        // Lerp the folder onto the screen from under the lip of the cabinet
        curFolderObj = folderObjs[curSlot];
        // Remembered so the same folder can be put back at its own spot in the drawer when
        // closing.
        folderReturnPt = curFolderObj.transform.localPosition;
        Vector3 lerpToPos = new Vector3(offscreenPos.x, offscreenPos.y, folderReturnPt.z);
        // The small folder moves at lerpSpeed+1, a little faster than the full display that
        // follows.
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(curFolderObj.transform, folderReturnPt, lerpToPos, lerpSpeed+1);

        lerpToPos = new Vector3(offscreenPos.x, offscreenPos.y, transform.localPosition.z);
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(transform, lerpToPos, onscreenPos, lerpSpeed);

        RALNONOLerpTools.LerpColor(folderFront, Color.white, folderOpenDarkColor, 0.5f);
        // Flipping the Y scale sign opens the folder; calling it again in ReturnFile_Coroutine
        // flips it back shut.
        yield return RALNONOLerpTools.instance.LerpScale_Coroutine(folderFront.transform, folderFront.transform.localScale,
            new Vector2(folderFront.transform.localScale.x, -folderFront.transform.localScale.y), folderOpenSpeed, 0);

        
        deleteButton.gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);

        // Re-enable input
        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        yield return null;
    }

    /// <summary>
    /// Slot 0 is the autosave: it can be loaded but not saved over or deleted. Slot number indexes
    /// folderObjs and both folder sprite arrays, so each needs an entry per slot.
    /// </summary>
    private void RefreshFileInfo()
    {
        if (curSlot == 0)
        {
            tabText.text = "Autosave";
            saveButton.SetEnabled(false);
            deleteButton.SetEnabled(false);
            loadButton.SetEnabled(true);
        }
        else
        {
            tabText.text = "File " + (curSlot);
            saveButton.SetEnabled(true);
            deleteButton.SetEnabled(true);
            loadButton.SetEnabled(true);
        }

        // Moves applicable folders' tab text slightly to the left or right of center so it doesn't sit behind the paper thing
        float newTabTextXPos = 0;
        // Only slots 1 and 3 get their tab text moved off-centre; the rest stay at x 0.
        if (curSlot == 1) { newTabTextXPos = -tabTextDist; }
        else if (curSlot == 3) { newTabTextXPos = tabTextDist; }
        tabText.transform.localPosition = new Vector3(newTabTextXPos, tabText.transform.localPosition.y, tabText.transform.localPosition.z);

        topFolderSpr.sprite = topFolderSprites[curSlot];
        bottomFolderSpr.sprite = bottomFolderSprites[curSlot];

        string textToDisplay = string.Empty;
        FileLoadResult _result;
        SaveData saveData = SaveDataManager.GetSaveDataAt(curSlot, out _result);

        // An empty save still gets two blank lines first so its office title sits at the same
        // height as a filled save's, without the date and progress lines.
        if (_result == FileLoadResult.SUCCESS)
        {
            if (saveData.isEmpty) textToDisplay += "\n\n";
            textToDisplay += SaveData.officeTitles[saveData.curOffice] + "\n\n";
            if (!saveData.isEmpty)
            {
                textToDisplay += saveData.timeSaved.ToString("g");
                textToDisplay += "\n\nProgress: ???";
            }
        }
        else
        {
            textToDisplay = "Save File missing or corrupted.";
            saveButton.SetEnabled(false);
            deleteButton.SetEnabled(true);
            loadButton.SetEnabled(false);
        }

        progressText.text = textToDisplay;
    }

    // This is called when you click the arrow to return to save file selection
    public void ReturnFile()
    {
        StartCoroutine(ReturnFile_Coroutine());
    }

    /// <summary>
    /// Runs the opening steps in reverse order and hides this display when done; the folder must
    /// close before it slides away.
    /// </summary>
    private IEnumerator ReturnFile_Coroutine()
    {
        // Turn off input so that you can't touch anything while the menu is transitioning
        RALNONOTouchProxy.SetTouchControlsEnabled(false);

        deleteButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);

        RALNONOLerpTools.LerpColor(folderFront, folderOpenDarkColor, Color.white, 0.5f);
        yield return RALNONOLerpTools.instance.LerpScale_Coroutine(folderFront.transform, folderFront.transform.localScale,
            new Vector2(folderFront.transform.localScale.x, -folderFront.transform.localScale.y), folderOpenSpeed, 0);

        // Pull current folder down to file drawer
        Vector3 lerpToPos = new Vector3(offscreenPos.x, offscreenPos.y, transform.localPosition.z);
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(transform, onscreenPos, lerpToPos, lerpSpeed);

        // curSlot indexes folderObjs, so it must not change while the folder is out.
        curFolderObj = folderObjs[curSlot];
        lerpToPos = new Vector3(offscreenPos.x, offscreenPos.y, folderReturnPt.z);
        yield return RALNONOLerpTools.instance.Lerp_Coroutine_Local(curFolderObj.transform, lerpToPos, folderReturnPt, lerpSpeed+1);

        cabinetTop.transform.Translate(0, 0, -2);

        // Re-enable input
        RALNONOTouchProxy.SetTouchControlsEnabled(true);

        gameObject.SetActive(false);

        yield return null;
    }

    // This is called when you click the Load File button
    public void LoadDisplayedSave()
    {
        FileLoadResult _result;
        SaveDataManager.Load(curSlot, out _result);
    }

    // This is called when you click the Save File button
    public void SaveToDisplayedFile()
    {
        SaveDataManager.SaveCurrentGameToSlot(curSlot);
        // Refreshed right away so the new timestamp or empty state shows without reopening the
        // folder.
        RefreshFileInfo();
    }

    // This is called when you click the Delete File button
    public void DeleteDisplayedSave()
    {
        SaveDataManager.ResetSave(curSlot);
        RefreshFileInfo();
    }
}
