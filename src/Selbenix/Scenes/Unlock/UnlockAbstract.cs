/*
 * Shared base for unlock screens: it builds the list of pieces to place, a fixed first piece
 * followed by random distinct ones, and shows the first as the prompt. Start then defers to a
 * subclass hook depending on whether the game is already unlocked. On some non-Android letter apps
 * it subscribes to an animation-end event that alternates the prompt image and the case of the
 * prompt text, until a subclass or OnDestroy removes those handlers. It also holds the error panel
 * display, the lock-panel email choice and editor shortcuts for feeding pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenix.M_Detection;
using Selbenix.Framework;
using UnityEngine.SceneManagement;
using System;

namespace Selbenix.Scenes.Unlock
{
    [RequireComponent(typeof(AudioSource))]
    public abstract class UnlockAbstract : MonoBehaviour
    {
        // Common Panels
        [Header("Common Panels")]
        [SerializeField] protected GameObject panelTuto;
        [SerializeField] protected GameObject panelUnlockView;
        [SerializeField] protected GameObject panelUnlockedView;
        [SerializeField] protected GameObject panelDisplayError;
        [SerializeField] protected GameObject panelLock;

        // Common Texts
        [Header("Common Texts")]
        [SerializeField] protected NorvovelText txtToyToApply;
        [SerializeField] protected NorvovelText txtDisplayError;

        // Common Buttons
        [Header("Common Buttons")]
        [SerializeField] protected NorvovelButton btnContactUs;
        [SerializeField] protected NorvovelButton btnDisplayError;

        // Common Images
        [Header("Common Images")]
        [SerializeField] private LocalizedImage localizedImgToy;

        // Others
        [Header("Others")]
        [SerializeField] protected EndAnimationForwarder forwarder;


        /// <summary>
        /// Set by the subclass; zero after Awake.
        /// </summary>
        protected int nbToyToCheck;
        /// <summary>
        /// Index into listWaitingPieces of the piece expected next.
        /// </summary>
        protected int currentIndex;
        protected List<AbstractPiece> listWaitingPieces;
        protected AudioSource audioSuccess;
        /// <summary>
        /// Label that subclasses fill before showing an error; stays "None" otherwise.
        /// </summary>
        protected string errorFromServer;
        protected bool lettersAreUpperCase;
        /// <summary>
        /// Set by requestMethodToLockPanel and read by the subclass when the lock panel's button is
        /// pressed.
        /// </summary>
        protected bool shouldSendEmail;

        protected const string KEY_TXT_NO_INTERNET = "txt-multi-connectionproblem";
        protected const string KEY_TXT_SERVER_NOT_REACHABLE = "txt-multi-servernotfound";
        protected const string KEY_TXT_UNEXPECTED_ERROR = "txt-multi-unexpectederror";
        private const string KEY_UNLOCK_PIECE = "img-unlock-piece";
        private const string KEY_UNLOCK_PIECE_LOWERCASE = "img-unlock-piece-lower";
        



        /// <summary>
        /// Subclasses overriding Awake must call this first, as it resets nbToyToCheck to zero.
        /// </summary>
        public virtual void Awake()
        {
            nbToyToCheck = 0;
            currentIndex = 0;
            listWaitingPieces = new List<AbstractPiece>();
            audioSuccess = GetComponent<AudioSource>();
            errorFromServer = "None";
        }


        public virtual void Start()
        {
            int indexRandom;
            List<AbstractPiece> listPieces = new List<AbstractPiece>();
            System.Random random = new System.Random();
            // The prompt image starts on the uppercase key; toyImageSwitcher flips between the two
            // keys.
            localizedImgToy.ChangeImage(KEY_UNLOCK_PIECE);

            if (Application.platform != RuntimePlatform.Android)
            {
                // Only these apps alternate image and text case on each animation end; the
                // subclass removes the handlers once the first letter's case is chosen.
                if (GameManager.appName == NorvovelAppString.ALPHA || GameManager.appName == NorvovelAppString.VOCA
                    || GameManager.appName == NorvovelAppString.BBBOX || GameManager.appName == NorvovelAppString.LALAEN)
                {
                    forwarder.onActivityEnd += toyImageSwitcher;
                    forwarder.onActivityEnd += toyTypeCaseSwitcher;
                }
            }

            switch (GameManager.appName)
            {
                #region Number
                case NorvovelAppString.Framework:
                case NorvovelAppString.DIXD:
                case NorvovelAppString.J100:
                case NorvovelAppString.POM:
                case NorvovelAppString.POMDEMO:
                    {
                        // Number apps always start with "2" and draw the rest from 0 to 9;
                        // removing index 2 drops "2" from the pool so it cannot repeat, leaving
                        // nine digits.
                        listWaitingPieces.Add(new NumberPiece { id = "2" });
                        for (int i = 0; i < 10; i++)
                        {
                            listPieces.Add(new NumberPiece { id = i.ToString() });
                        }
                        listPieces.RemoveAt(2);
                        // Size of the text displayed in the unlock panel
                        txtToyToApply.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -150);
                        txtToyToApply.transform.localScale = new Vector3(2.7f, 2.7f, 2.7f);
                    }
                    break;
                #endregion
                #region letter
                case NorvovelAppString.VOCA:
                case NorvovelAppString.BBBOX:
                case NorvovelAppString.ALPHA:
                case NorvovelAppString.LALAEN:
                // The KK and phonics pieces hold these letters too
                case NorvovelAppString.KK:
                case NorvovelAppString.LORRENIX:
                    {
                        listWaitingPieces.Add(new LetterPiece
                        {
                            id = "A"
                        });
                        // Codes 65 to 73 give "A" through "I"; removing index 0 drops "A", which
                        // is already the first piece, leaving eight letters.
                        for (int i = 65; i < 74; i++)
                        {
                            listPieces.Add(new LetterPiece { id = Convert.ToChar(i).ToString() });
                        }
                        listPieces.RemoveAt(0);
                        // Size of the text displayed in the unlock panel
                        txtToyToApply.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -210);
                        txtToyToApply.transform.localScale = new Vector3(2.13f, 2.13f, 2.13f);
                    }
                    break;
                #endregion
                default:
                    // Other app names add no pieces to either list.
                    Debug.LogError("Type of Application not set correctly");
                    break;
            }
            #region toyToApply random
            // One piece is already fixed, so nbToyToCheck - 1 more are drawn without repeats.
            // Example: with three balls in a letter app, the list becomes "A" plus two distinct
            // letters from B to I, such as "A", "F", "C".
            for (int i = 0; i < nbToyToCheck - 1; i++)
            {
                indexRandom = random.Next(0, listPieces.Count);
                listWaitingPieces.Add(listPieces[indexRandom]);
                listPieces.RemoveAt(indexRandom);
            }
            // The first prompt keeps the id's own case; later prompts are set by the subclass.
            txtToyToApply.color = listWaitingPieces[currentIndex].color;
            txtToyToApply.text = listWaitingPieces[currentIndex].id;
            #endregion

            // Both hooks run after the piece list is built, so subclasses can rely on it.
            if (GameManager.isUnlocked)
            {
                hookGameUnlocked();
                panelUnlockView.SetActive(false);
                panelUnlockedView.SetActive(true);
            }
            else
            {
                hookGameLocked();
            }
        }


        public virtual void Update()
        {
            // Editor-only shortcuts while the unlocked view is hidden: Space feeds the expected
            // piece itself, and M feeds a new LetterPiece with the expected id lowercased.
            if (Application.isEditor)
            {
                if (Input.GetKeyDown(KeyCode.Space) && !panelUnlockedView.activeSelf)
                {
                    onPieceRead(null, listWaitingPieces[currentIndex]);
                }
                else if (Input.GetKeyDown(KeyCode.M) && !panelUnlockedView.activeSelf)
                {
                    LetterPiece piece = new LetterPiece() { id = listWaitingPieces[currentIndex].id.ToLower() };
                    onPieceRead(null, piece);
                }
            }
        }


        /// <summary>
        /// This function indicates the lock panel if we must send an email to the client when he
        /// clicks on the button, or not
        /// </summary>
        public void requestMethodToLockPanel(bool _request)
        {
            // The flag is stored as the lock panel shows, for onSuccessLockPanel to read.
            shouldSendEmail = _request;
            panelLock.SetActive(true);
        }


        public void onClickBtnSuccess()
        {
            // Only an Empty keychain status sends the player to sign-in; any other status goes to
            // the menu.
            if (AccountManager.getKeychainStatus() == AnalyticsPropertyKeyChainStatus.Empty)
            {
                SceneManager.LoadScene(NorvovelScenes.SignIn.ToString());
            }
            else
            {
                SceneManager.LoadScene(NorvovelScenes.Menu.ToString());
            }
        }

        public void toyImageSwitcher()
        {
            // Toggles between the uppercase and lowercase piece images on each animation end.
            if (localizedImgToy.key == KEY_UNLOCK_PIECE)
            {
                localizedImgToy.ChangeImage(KEY_UNLOCK_PIECE_LOWERCASE);
            }
            else
            {
                localizedImgToy.ChangeImage(KEY_UNLOCK_PIECE);
            }
        }

        public void toyTypeCaseSwitcher()
        {
            // Decides from the first character only and converts the whole text, so "A" becomes
            // "a" and back.
            if (Char.IsUpper(txtToyToApply.text[0]))
            {
                txtToyToApply.text = txtToyToApply.text.ToLower();
            }
            else
            {
                txtToyToApply.text = txtToyToApply.text.ToUpper();
            }
        }

        protected abstract void hookGameUnlocked();
        protected abstract void hookGameLocked();

        /// <summary>
        /// Hides the tutorial, shows the localized error text and sets contact-us visibility from
        /// _canContactUs; subclasses handle _changeScene in their override.
        /// </summary>
        protected virtual void displayPanelError(string _keyTextToDisplay, bool _canContactUs = false, bool _changeScene = true)
        {
            panelTuto.SetActive(false);
            txtDisplayError.refreshDisplay(_keyTextToDisplay);
            btnContactUs.gameObject.SetActive(_canContactUs);
            panelDisplayError.SetActive(true);
        }



        #region Abstracts
        /// <summary>
        /// This function is called by the detection handler when a piece is detected
        /// </summary>
        /// <param name="_piece">Piece detected by the tablet</param>
        public abstract void onPieceRead(IDetectionHandler _source, AbstractPiece _piece);
        /// <summary>
        /// This function is called when we touch the email button
        /// </summary>
        public abstract void onSuccessLockPanel();
        #endregion

        public void OnDestroy()
        {
            // Removes the handlers added in Start so the forwarder no longer calls this component
            // after it is destroyed; removing a handler that is not subscribed has no effect.
            if (Application.platform != RuntimePlatform.Android)
            {
                if (GameManager.productType == NorvovelProductType.Letter 
                    || GameManager.productType == NorvovelProductType.LetterLow)
                {
                    forwarder.onActivityEnd -= toyImageSwitcher;
                    forwarder.onActivityEnd -= toyTypeCaseSwitcher;
                }                
            }
        }
    }
}
