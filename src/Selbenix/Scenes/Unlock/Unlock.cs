/*
 * Concrete unlock screen: the player must place a sequence of pieces, one per ball image, and each
 * correct piece turns its ball blue, plays a sound and briefly shows a smiley. After the last
 * piece the game is marked unlocked and the unlocked view replaces the unlock view. When the game
 * is locked, the detection configuration decides whether the tutorial, an error panel or a
 * separate unlock scene is shown. For letter products the first piece also fixes whether letters
 * are upper or lower case for the rest of the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Strobotnik.GUA;
using Selbenix.M_Detection;
using Selbenix.Framework;
using Selbenix.Utils;
using UnityEngine.SceneManagement;

namespace Selbenix.Scenes.Unlock
{
    [RequireComponent(typeof(NorvovelLink))]
    public class Unlock : UnlockAbstract
    {
        /// <summary>
        /// Localization key for the incompatible-device message.
        /// </summary>
        private const string KEY_TXT_DEVICE_NOT_COMPATIBLE = "txt-unlock-cloud-notcompatible";

        // Images
        [Header("Images")]
        [SerializeField] GameObject imgSmileyFace;

        // Ball Images
        [Header("Ball Images")]
        [SerializeField] Sprite spriteImgBallBlue;
        /// <summary>
        /// Its length sets how many pieces must be placed.
        /// </summary>
        [SerializeField] NorvovelImage[] tabImgBalls;

        // Buttons
        [Header("Buttons")]
        [SerializeField] NorvovelButton btnNotCompatible;

        private NorvovelChangeScene sceneChanger;



        #region Overrides

        /// <summary>
        /// nbToyToCheck must be set after base.Awake, which resets it to zero, and before
        /// base.Start uses it to draw the random pieces.
        /// </summary>
        public override void Awake()
        {
            Analytics.changeScreen(SceneManager.GetActiveScene().name);
            base.Awake();
            nbToyToCheck = tabImgBalls.Length;
            sceneChanger = GetComponent<NorvovelChangeScene>();
        }

        /// <summary>
        /// Empty because base.Start already swaps to the unlocked view when the game is unlocked.
        /// </summary>
        protected override void hookGameUnlocked()
        { }

        protected override void hookGameLocked()
        {
            // PlayerPrefs, Local and Online configurations show the tutorial; the rest show an
            // error panel, and errorFromServer records a label later passed to the contact-us
            // mail.
            switch (DetectionManager.configuration)
            {
                case DetectionConfiguration.PlayerPrefs:
                case DetectionConfiguration.Local:
                case DetectionConfiguration.Online:
                    {
                        panelTuto.SetActive(true);
                    }
                    break;
                case DetectionConfiguration.Incompatible:
                    {
                        errorFromServer = "Device to check";
                        // Contact-us is offered and _changeScene is false, so the override shows
                        // btnNotCompatible instead of btnDisplayError.
                        displayPanelError(KEY_TXT_DEVICE_NOT_COMPATIBLE,
                                          true, false);
                    }
                    break;
                /* If the detection device is not detected, we may be in an android device. We
                  launch the android detection scene.*/
                case DetectionConfiguration.NotSet:
                    {
                        // Only a device string containing the checked keyword loads the
                        // UnlockSamsung scene; any other undetected device gets the incompatible
                        // error.
                        if (NorvovelDeviceUtility.getCurrentDevice().device.contains("samsung", false))
                        { 
                            SceneManager.LoadScene(NorvovelScenes.UnlockSamsung.ToString());
                        }
                        else
                        {
                            errorFromServer = "Device to check";
                            displayPanelError(KEY_TXT_DEVICE_NOT_COMPATIBLE,
                                              true, false);
                        }
                    }
                    break;
                case DetectionConfiguration.NoInternet:
                    {
                        errorFromServer = "No internet";
                        // Network failures hide contact-us and keep the scene-change error button.
                        displayPanelError(KEY_TXT_NO_INTERNET,
                                               false, true);
                    }
                    break;
                case DetectionConfiguration.Timeout:
                    {
                        errorFromServer = "Server not reachable";
                        displayPanelError(KEY_TXT_SERVER_NOT_REACHABLE,
                                               false, true);
                    }
                    break;
                default:
                    {
                        // Unexpected configurations enable both contact-us and the scene-change
                        // button.
                        errorFromServer = "Unexpected error";
                        displayPanelError(KEY_TXT_UNEXPECTED_ERROR,
                                               true, true);
                    }
                    break;                
            }
        }

        /// <summary>
        /// This function is called by the detection handler when a piece is detected
        /// </summary>
        /// <param name="_piece">Piece detected by the tablet</param>
        public override void onPieceRead(IDetectionHandler _source, AbstractPiece _piece)
        {
            // Pieces that are out of sequence, or that arrive after all have been placed, are
            // ignored.
            if (currentIndex < nbToyToCheck && _piece.id.isEqual(listWaitingPieces[currentIndex].id, false))
            {
                bool caseToyIsUpper = _piece.id.isUpper();
                bool caseJustChosen = false;

                // For Letter and LetterLow products the case of the first piece read is saved to
                // preferences and the alternating image and text handlers are removed, since the
                // case is now chosen.
                if (currentIndex == 0)
                {
                    if (GameManager.productType == NorvovelProductType.Letter || GameManager.productType == NorvovelProductType.LetterLow)
                    {
                        forwarder.onActivityEnd -= toyImageSwitcher;
                        forwarder.onActivityEnd -= toyTypeCaseSwitcher;
                        PlayerPrefsUtility.set<bool>("display_letter_uppercase", caseToyIsUpper);
                        lettersAreUpperCase = caseToyIsUpper;
                        caseJustChosen = true;
                    }
                }

                // Later pieces must match the product's case: Letter needs upper case and
                // LetterLow needs lower case; a wrong-case piece is ignored without feedback.
                if (!caseJustChosen)
                {
                    if (GameManager.productType == NorvovelProductType.Letter && caseToyIsUpper == false)
                        return;
                    if (GameManager.productType == NorvovelProductType.LetterLow && caseToyIsUpper == true)
                        return;
                }

                audioSuccess.Play();
                tabImgBalls[currentIndex].setSprite(spriteImgBallBlue);
                panelTuto.SetActive(false);
                StartCoroutine(coroutineDisplaySmileyFace());
                // Example with three balls: reads at index 0, 1 and 2 raise currentIndex to 3,
                // which equals nbToyToCheck and unlocks the game.
                currentIndex++;
                if (currentIndex == nbToyToCheck)
                {
                    GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();
                    GameManager.isUnlocked = true;
                    AccountManager.unlockNewApp();

                    panelUnlockView.SetActive(false);
                    panelUnlockedView.SetActive(true);
                }
                else
                {
                    // Shows the next expected piece in its colour, lowercased unless upper case
                    // was chosen; lettersAreUpperCase stays false for other products, which leaves
                    // digits unchanged.
                    txtToyToApply.color = listWaitingPieces[currentIndex].color;
                    if (lettersAreUpperCase)
                    {
                        txtToyToApply.text = listWaitingPieces[currentIndex].id;
                    }
                    else
                    {
                        txtToyToApply.text = listWaitingPieces[currentIndex].id.ToLower();
                    }
                }
            }
        }

        /// <summary>
        /// This function is called when we touch the email button
        /// </summary>
        public override void onSuccessLockPanel()
        {
            // shouldSendEmail is set by requestMethodToLockPanel when the lock panel is shown.
            if (shouldSendEmail == true)
            {
                // The mail is built from errorFromServer, the label set by hookGameLocked.
                Application.OpenURL(NorvovelMainUtility.generateMailContactUs(errorFromServer));
            }
            else
            {
                GetComponent<NorvovelLink>().triggerLink();
                GetComponent<NorvovelChangeScene>().changeFrameworkScene(NorvovelScenes.PreMenu);
            }
        }

        protected override void displayPanelError(string _keyTextToDisplay, bool _canContactUs = false, bool _changeScene = true)
        {
            // _changeScene decides which of the two error buttons is visible; the base then fills
            // the text and the contact-us button.
            btnDisplayError.gameObject.SetActive(_changeScene);
            btnNotCompatible.gameObject.SetActive(!_changeScene);
            base.displayPanelError(_keyTextToDisplay, _canContactUs, _changeScene);
        }

        #endregion
        #region Corountines

        /// <summary>
        /// Shows the smiley for two seconds without blocking further piece reads.
        /// </summary>
        IEnumerator coroutineDisplaySmileyFace()
        {
            imgSmileyFace.SetActive(true);
            yield return new WaitForSeconds(2);
            imgSmileyFace.SetActive(false);
        }

        #endregion

    }
}
