/*
 * Shows the child objects of content one at a time, with one dot per page cloned from imgDot and
 * left and right buttons. Awake gathers the pages and builds the dots once. OnEnable returns to
 * the first page. goNext runs coroutSlide, which picks the next index, sets arrow visibility,
 * fires Animator triggers on both pages, and after 0.5 s hides the old page and updates the dot
 * alphas.
 */
using System.Collections.Generic;
using UnityEngine;

public class NorvovelSlideshow : MonoBehaviour
{

    #region Animation Variables

    /// <summary>
    /// These trigger names must exist as parameters on the Animator of every page.
    /// </summary>
    private const string TRIGGER_ANIMATOR_APPEAR_LEFT = "appearLeft";

    private const string TRIGGER_ANIMATOR_APPEAR_RIGHT = "appearRight";

    private const string TRIGGER_ANIMATOR_DISAPPEAR_LEFT = "disappearLeft";

    private const string TRIGGER_ANIMATOR_DISAPPEAR_RIGHT = "disappearRight";

    #endregion
    #region Style Variables

    /// <summary>
    /// Only the dot's alpha changes, so its color is otherwise kept.
    /// </summary>
    private const float ALPHA_DOT_ACTIVE = 1.0f;

    private const float ALPHA_DOT_INACTIVE = 0.3f;

    #endregion
    #region Serialized Fields

    [SerializeField]
    private GameObject content;

    [SerializeField]
    private NorvovelButton btnGoLeft;

    [SerializeField]
    private NorvovelButton btnGoRight;

    [SerializeField]
    private NorvovelImage imgDot;

    #endregion
    #region Private Fields

    /// <summary>
    /// Changes only at the end of coroutSlide, after its 0.5 s wait.
    /// </summary>
    private int currentIndex;

    private List<GameObject> panels;

    private List<NorvovelImage> dots;

    #endregion
    #region MonoBehaviour Methods

    /// <summary>
    /// Children are read once here, so pages added later get no dot and are never shown.
    /// </summary>
    public void Awake()
    {
        // Initialize current index
        this.currentIndex = 0;

        // Save children and describing dots
        this.panels = new List<GameObject>();
        this.dots = new List<NorvovelImage>();

        foreach (Transform panel in this.content.transform)
        {
            this.panels.Add(panel.gameObject);
            // Each clone goes under the template's own parent and is activated explicitly, so the
            // template can stay inactive.
            NorvovelImage dot = Instantiate(this.imgDot, this.imgDot.transform.parent.transform);
            dot.gameObject.SetActive(true);
            this.dots.Add(dot);
        }
    }

    /// <summary>
    /// Needs at least one page, since panels[0] is shown unconditionally.
    /// </summary>
    public void OnEnable()
    {
        this.currentIndex = 0;

        // Ensure that all panels are not visible
        for (int i = 0; i < panels.Count; i++)
        {
            this.panels[i].SetActive(false);
            this.dots[i].color = NorvovelMainUtility.changeAlpha(this.dots[i].color, ALPHA_DOT_INACTIVE);
        }

        this.panels[0].SetActive(true);
        this.dots[this.currentIndex].color = NorvovelMainUtility.changeAlpha(this.dots[this.currentIndex].color, ALPHA_DOT_ACTIVE);

        // Set correct button state
        this.btnGoLeft.gameObject.SetActive(false);
        // On the first page only the right arrow is visible.
        this.btnGoRight.gameObject.SetActive(true);
    }

    #endregion
    #region Coroutines 

    /// <summary>
    /// Makes both arrows non-interactable for _timeToWait seconds, then interactable, whatever
    /// their state was before.
    /// </summary>
    public System.Collections.IEnumerator coroutDisableButtonsWhilePlaying(float _timeToWait)
    {
        this.btnGoLeft.interactable = false;
        this.btnGoRight.interactable = false;

        yield return new WaitForSeconds(_timeToWait);

        this.btnGoLeft.interactable = true;
        this.btnGoRight.interactable = true;
    }

    #endregion
    #region Custom Methods

    /// <summary>
    /// currentIndex updates only at the end of coroutSlide, so a second call during its 0.5 s wait
    /// starts from the same page.
    /// </summary>
    public void goNext(bool _goLeft)
    {
        StartCoroutine(coroutSlide(_goLeft));
    }

    private System.Collections.IEnumerator coroutSlide(bool _goLeft)
    {
        // Set direction
        int nextIndex = this.currentIndex;

        string triggerAppear;
        string triggerDisappear;

        // Going left lowers the index and plays appear-left on the incoming page and
        // disappear-right on the outgoing one. Going right mirrors this.
        if (_goLeft)
        {
            --nextIndex;
            triggerAppear = TRIGGER_ANIMATOR_APPEAR_LEFT;
            triggerDisappear = TRIGGER_ANIMATOR_DISAPPEAR_RIGHT;
        }
        else
        {
            ++nextIndex;
            triggerAppear = TRIGGER_ANIMATOR_APPEAR_RIGHT;
            triggerDisappear = TRIGGER_ANIMATOR_DISAPPEAR_LEFT;
        }
        // Wraps around: with 4 pages, left from 0 gives 3 and right from 3 gives 0.
        if (nextIndex < 0)
        {
            nextIndex = this.panels.Count - 1;
        }
        else if (nextIndex >= this.panels.Count)
        {
            nextIndex = 0;
        }

        // Set correct button state
        if (nextIndex == 0)
        {
            // The left arrow is hidden on the first page and the right arrow on the last. With a
            // single page the first case wins, so only the right arrow shows.
            this.btnGoLeft.gameObject.SetActive(false);
            this.btnGoRight.gameObject.SetActive(true);
        }
        else if (nextIndex == this.panels.Count - 1)
        {
            this.btnGoRight.gameObject.SetActive(false);
            this.btnGoLeft.gameObject.SetActive(true);
        }
        else
        {
            this.btnGoLeft.gameObject.SetActive(true);
            this.btnGoRight.gameObject.SetActive(true);
        }

        // enable valid panel
        this.panels[nextIndex].SetActive(true);


        // Play animations
        this.panels[nextIndex].GetComponent<Animator>().SetTrigger(triggerAppear);
        // Both triggers are set before the wait, so the incoming and outgoing animations play
        // together.
        this.panels[currentIndex].GetComponent<Animator>().SetTrigger(triggerDisappear);

        // Wait for the end of the animation to disable the current panel.
        yield return new WaitForSeconds(0.5f);

        // Disable useless panel and fix offset of current panel
        this.panels[currentIndex].SetActive(false);
        // World position, not local, is set to (0,0,1) on the page being hidden.
        this.panels[currentIndex].transform.position = new Vector3(0,0,1);


        // The old dot is dimmed to 0.3 and the new one raised to full alpha before currentIndex
        // moves.
        this.dots[this.currentIndex].color = NorvovelMainUtility.changeAlpha(this.dots[this.currentIndex].color, ALPHA_DOT_INACTIVE);
        this.dots[nextIndex].color = NorvovelMainUtility.changeAlpha(this.dots[this.currentIndex].color, ALPHA_DOT_ACTIVE);
        currentIndex = nextIndex;
    }

    #endregion
}
