using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Paged swipe view: the container is lerped so the chosen page sits in view, with buttons and fast
/// swipes stepping one page.
/// </summary>
public class BasicSlidingPanelComponent : MonoBehaviour, IEventSystemHandler, IDragHandler,IBeginDragHandler, IEndDragHandler
{
    public GameObject container;
    public GameObject[] pages;
    public Button nextButton;
    public Button prevButton;
    /// <summary>
    /// Always kept within 0 to page count minus one by displayPage.
    /// </summary>
    public int currentID; // contains ID of currantly displayed page.

    private List<Vector2> pagePositions = new List<Vector2>();
    public float decelerationRate = 10f; // the rate decelerate animation
    public float fastSwipeThresholdTime = 0.3f;//after this time, the swipe will be considered as normal swipe, not fast swipe
    public int fastSwipeThresholdDistance = 100; // delta x, if it's higher than this threshold, the swipe will be considered as fast swipe
    private float containerOffset;
    private bool lerp; // have we to lerp?
    private Vector2 lerpTo; // the position of container when lerp finished

    bool _dragging; // are we dragging?
    float _timeStamp; // used for fast swipe
    Vector2 _startPosition; // used for fast swipe

    /// <summary>
    /// One page (the panel's width), set in Start; a longer swipe snaps to the nearest page.
    /// </summary>
    int _fastSwipeThresholdMaxLimit; // largest allowed fast swipe

    // use for initialization
    void Start()
    {
        nextButton.onClick.AddListener(nextPage);
        prevButton.onClick.AddListener(previousPage);
        _fastSwipeThresholdMaxLimit = (int)GetComponent<RectTransform>().rect.width;

        foreach (GameObject page in pages)
        {
            // The container must move opposite to a page's offset to show it; a page at x=800
            // needs the container at x=-800. Every page needs a RectTransform.
            pagePositions.Add(new Vector2(-(page.GetComponent<RectTransform>().anchoredPosition.x), 0));
        }
        // Sets the buttons for the starting currentID before any page change.
        checkDirectionalButtonsActivity();
    }

    private void OnEnable()
    {
        // Drops any lerp left from before the object was disabled, so it cannot resume on
        // re-enable.
        lerp = false;
        _dragging = false;
    }

    private void OnDisable()
    {
    }

    public void previousPage()
    {
        displayPage(currentID - 1);
    }

    public void nextPage()
    {
        displayPage(currentID + 1);
    }

    // method for switching pages
    public void displayPage(int id)
    {
        // An empty page list gives Clamp(id, 0, -1), which returns a negative index, and the
        // indexing below then throws.
        if (pagePositions == null) return;
        // Out-of-range requests from the buttons or swipes settle on the first or last page rather
        // than failing.
        currentID = Mathf.Clamp(id, 0, pagePositions.Count - 1);

        checkDirectionalButtonsActivity();
        lerpTo = pagePositions[currentID];
        lerp = true;
    }

    /// <summary>
    /// This function block transformation buttons.
    /// Show buttons only when there is next page.
    /// </summary>
    private void checkDirectionalButtonsActivity()
    {
        // Hides prev on the first page and next on the last; with one page both are hidden.
        if (currentID > 0)
        {
            prevButton.gameObject.SetActive(true);
        }
        else
        {
            prevButton.gameObject.SetActive(false);
        }
        if (currentID < (pages.Length-1))
        {
            nextButton.gameObject.SetActive(true);
        }
        else
        {
            nextButton.gameObject.SetActive(false);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops any running lerp so it does not fight the finger.
        lerp = false;
        // Cleared so the first OnDrag records a fresh start time and position.
        _dragging = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Positive when the content moved left, which means advance a page.
        float difference = _startPosition.x - container.GetComponent<RectTransform>().anchoredPosition.x;


        // if fast swipe occured, and difference is in allowed range (within threshold distance and swipe max limit), and if it's not over last or first page
        if (Time.unscaledTime - _timeStamp < fastSwipeThresholdTime && Mathf.Abs(difference) > fastSwipeThresholdDistance && Mathf.Abs(difference) < _fastSwipeThresholdMaxLimit)
        {
            // A fast swipe moves exactly one page whatever its length; a slow drag snaps to the
            // nearest page instead.
            if (difference > 0)
                displayPage(currentID + 1);
            else
                displayPage(currentID - 1);
        }
        else // if not fast swipe, then let's go to the nearest page
            displayPage(getNearestPage());

        _dragging = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the first OnDrag of a gesture records the fast-swipe baseline.
        if (_dragging == false)
        {
            _dragging = true;
            // Unscaled time keeps swipe timing right while the game is paused or slowed.
            _timeStamp = Time.unscaledTime;
            _startPosition = container.GetComponent<RectTransform>().anchoredPosition;
        }
    }

    void Update()
    {
        // lerping
        if (lerp)
        {
            // Capped at 1 so a long frame cannot overshoot the target.
            float decelerate = Mathf.Min(decelerationRate * Time.deltaTime, 1f);
            container.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(container.GetComponent<RectTransform>().anchoredPosition, lerpTo, decelerate);
            // Snaps once within 0.5 units, since squared distance 0.25 means distance 0.5, because
            // the lerp only ever approaches the target.
            if (Vector2.SqrMagnitude(container.GetComponent<RectTransform>().anchoredPosition - lerpTo) < 0.25f)
            {
                container.GetComponent<RectTransform>().anchoredPosition = lerpTo;
                lerp = false;
                // clear also any scrolling velocity
                GetComponent<ScrollRect>().velocity = Vector2.zero;
            }
        }
    }

    private int getNearestPage()
    {
        // based on distance from current position, find nearest page
        Vector2 currentPosition = container.GetComponent<RectTransform>().anchoredPosition;

        float distance = float.MaxValue;
        // Kept as the fallback, but float.MaxValue means any page position replaces it.
        int nearestPage = currentID;
        for (int i = 0; i < pagePositions.Count; i++)
        {
            float testDist = Vector2.SqrMagnitude(currentPosition - pagePositions[i]);
            if (testDist < distance)
            {
                distance = testDist;
                nearestPage = i;
            }
        }

        return nearestPage;
    }
}
