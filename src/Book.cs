/*
 * Shows the child BookPage objects one at a time, with left, right and close buttons. Start
 * collects the pages and hides every page and button. Show reveals the remembered page, or the
 * first page, and then the close button. The turn methods step curActiveIndex, and UpdateButtons
 * hides whichever arrow would step past either end. The book is moved to the last sibling each
 * frame and on Show, so it is placed after its siblings in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour
{
    private BookPage curActivePage;
    private int curActiveIndex;

    private BookPage[] pages;
    private int numPages;

    public RALNONOButton leftButton;
    public RALNONOButton rightButton;
    public RALNONOButton closeButton;
    // Start is called before the first frame update
    void Start()
    {
        // The array follows hierarchy order, so child order sets page order. This call skips
        // inactive objects, so only pages that are active when Start runs become part of the book.
        pages = GetComponentsInChildren<BookPage>();
        numPages = pages.Length;

        foreach (BookPage bp in pages)
        {
            bp.SetParent(this);
            bp.gameObject.SetActive(false);
        }

        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so the book stays last even if another sibling is moved to the
        // end later.
        transform.SetAsLastSibling();
    }

    public void Show()
    {
        //Turn all pages off
        foreach (BookPage bp in pages)
        {
            bp.gameObject.SetActive(false);
        }

        //if there is no current page active, turn on the first one
        if(curActivePage != null)
        {
            curActivePage.gameObject.SetActive(true);
        }
        else
        {
            //show the first page
            pages[0].gameObject.SetActive(true);
            curActivePage = pages[0];
        }

        closeButton.gameObject.SetActive(true);
        UpdateButtons();

        transform.SetAsLastSibling();
    }

    public void Hide()
    {
        curActivePage.gameObject.SetActive(false);
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
    }

    public void TurnPageForward()
    {
        curActivePage.gameObject.SetActive(false);
        curActiveIndex += 1;
        curActivePage = pages[curActiveIndex];
        curActivePage.gameObject.SetActive(true);
        UpdateButtons();
    }

    public void TurnPageBack()
    {
        curActivePage.gameObject.SetActive(false);
        curActiveIndex = curActiveIndex - 1;
        curActivePage = pages[curActiveIndex];
        curActivePage.gameObject.SetActive(true);
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        // With 3 pages, index 0 hides only the left arrow and index 2 hides only the right one.
        // With a single page, both arrows stay hidden.
        leftButton.gameObject.SetActive(curActiveIndex != 0);
        rightButton.gameObject.SetActive(curActiveIndex != numPages - 1);
    }
}
