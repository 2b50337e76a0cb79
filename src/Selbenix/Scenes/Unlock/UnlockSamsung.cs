/*
 * Unlock screen where the user picks a reference device from a server list and then presents
 * NUMB_TO_CHECK pieces in order. While locked, it fetches devices of BRAND_TO_LOOK_FOR, keeps the
 * compatible ones and builds a scrollable list. Each scroll position selects deviceReferent,
 * restarts detection with it and resets the piece sequence. onPieceRead advances currentIndex
 * through the inherited listWaitingPieces. After the last piece it marks the game unlocked and
 * posts a new device record that copies the referent's screen size.
 */
using Selbenix;
using Selbenix.Framework;
using Selbenix.M_Server;
using Selbenix.Scenes.Unlock;
using Selbenix.Utils;
using Strobotnik.GUA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Scenes.Unlock
{
    public class UnlockSamsung : UnlockAbstract
    {

        //CONSTANTS
        private const int NUMB_TO_CHECK = 3;
        private const string BRAND_TO_LOOK_FOR = "samsung";

        #region UI ELEMENT

        //panel
        [Header("Specific Panels")]
        [SerializeField] GameObject panelLoading;

        //scroll
        [Header("Scroll")]
        [SerializeField] ScrollConstraint scrollContraint;
        [SerializeField] GameObject elementRollContainer;

        //prefabs
        [Header("Prefabs")]
        [SerializeField] GameObject prefabElementRoll;

        #endregion

        //private
        List<Device> listCompatibleDeviceFromServer;
        /// <summary>
        /// Starts as an empty Device so the field is never null before the server list arrives.
        /// </summary>
        Device deviceReferent;
        /// <summary>
        /// Index of the bolded row, so onScrollChanged knows which row to set back to normal.
        /// </summary>
        int lastIndexOfDevice;

        public override void Awake()
        {
            Analytics.changeScreen(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            base.Awake();

            nbToyToCheck = NUMB_TO_CHECK;
            lastIndexOfDevice = 0;
            deviceReferent = new Device();
        }

        protected override void hookGameUnlocked()
        {
            panelLoading.SetActive(false);
        }

        protected override void hookGameLocked()
        {
            panelLoading.SetActive(true);
            // onPieceRead ignores pieces while this loading panel is active.
            StartCoroutine(ServerDevice.getDevicesByBrand(BRAND_TO_LOOK_FOR, (_response) => {
                panelLoading.SetActive(false);
                if (_response.state && _response.items != null)
                {
                    listCompatibleDeviceFromServer = new List<Device>(((IEnumerable)_response.items)
                        .Cast<Device>()
                        .Where((d) => d.status == DeviceStatus.Compatible)
                        .distinctBy((d) => d.name.ToLower()));

                    // An empty list is treated as an error, because onScrollChanged indexes the
                    // list and needs at least one device.
                    if (listCompatibleDeviceFromServer.Count == 0)
                    {
                        errorFromServer = "Device to check";
                        displayPanelError(KEY_TXT_UNEXPECTED_ERROR, true, true);
                        return;
                    }

                    foreach (Device device in listCompatibleDeviceFromServer)
                    {
                        GameObject element = Instantiate(prefabElementRoll, Vector3.zero, Quaternion.identity);
                        element.transform.SetParent(elementRollContainer.transform, false);
                        element.transform.localScale = new Vector3(1f, 1f, 1f);
                        element.name = device.name;
                        element.GetComponent<NorvovelText>().text = NorvovelMainUtility.toCapitalize(device.name);
                    }

                    // The step is the scroll distance between rows: 5 devices give 1/4 = 0.25.
                    // With a single device the step is left unchanged, which avoids dividing by
                    // zero.
                    if ((listCompatibleDeviceFromServer.Count - 1) != 0)
                    {
                        scrollContraint.step = 1f / (listCompatibleDeviceFromServer.Count - 1);
                    }
                    // On met en gras le premier 
                    elementRollContainer.transform.GetChild(0).GetComponent<Text>().fontStyle = FontStyle.Bold;
                    //on affiche le panel tuto
                    panelTuto.SetActive(true);
                    // Scroll 1 maps to index 0, so the first device becomes the referent.
                    // lastIndexOfDevice is also 0, so onScrollChanged does not bold that row,
                    // which is why the line above does it.
                    onScrollChanged(1f);   
                }
                else
                {

                    // On failure, code 0 and code 408 each get their own message; any other code
                    // shows the unexpected-error panel.
                    ServerException _exception = _response.item as ServerException;
                    switch (_exception.code)
                    {
                        case 0:
                            errorFromServer = "No internet";
                            displayPanelError(KEY_TXT_NO_INTERNET, false, true);
                            break;

                        case 408:
                            errorFromServer = "Server not reachable";
                            displayPanelError(KEY_TXT_SERVER_NOT_REACHABLE, false, true);
                            break;

                        default:
                            errorFromServer = "Unexpected error";
                            displayPanelError(KEY_TXT_UNEXPECTED_ERROR, true, true);
                            break;
                    }
                }
            }));
        }

        public override void onPieceRead(Selbenix.M_Detection.IDetectionHandler _source, Selbenix.M_Detection.AbstractPiece _piece)
        {

            // Pieces are ignored while loading and once all NUMB_TO_CHECK pieces have been read.
            if (panelLoading.activeInHierarchy || currentIndex == nbToyToCheck){
                return;
            }

            if (_piece.id.isEqual(listWaitingPieces[currentIndex].id, false))
            {
                bool _uppercase = _piece.id.isUpper();
                // The first piece fixes the letter case. For letter products, its case is saved in
                // PlayerPrefs under display_letter_uppercase and in lettersAreUpperCase, and the
                // two tutorial animation handlers are detached.
                if (currentIndex == 0)
                {
                    if(GameManager.productType == NorvovelProductType.Letter || GameManager.productType == NorvovelProductType.LetterLow)
                    {

                        panelTuto.GetComponent<EndAnimationForwarder>().onActivityEnd -= toyImageSwitcher;
                        panelTuto.GetComponent<EndAnimationForwarder>().onActivityEnd -= toyTypeCaseSwitcher;

                        PlayerPrefsUtility.set<bool>("display_letter_uppercase", _uppercase);
                        lettersAreUpperCase = _uppercase;  
                    }
                }
                else
                {
                    // Later pieces must match the product's case: Letter needs uppercase and
                    // LetterLow needs lowercase. A mismatch returns without advancing.
                    if (GameManager.productType == NorvovelProductType.Letter && !_uppercase)  
                        return;


                    if (GameManager.productType == NorvovelProductType.LetterLow && _uppercase)
                        return;
                }

                audioSuccess.Play();
                panelTuto.SetActive(false);
                currentIndex++;
                if (currentIndex == nbToyToCheck)
                {
                    GetComponent<NorvovelAnalyticsEventTracker>().sendAllEventsTriggered();

                    GameManager.isUnlocked = true;
                    AccountManager.unlockNewApp();

                    panelUnlockView.SetActive(false);
                    panelUnlockedView.SetActive(true);

                    Device _deviceRecognized = NorvovelDeviceUtility.getCurrentDevice();
                    // The record takes the referent's name and pixel size: with a referent named
                    // A, the name becomes A_copy and _copy_from_A is appended to the device field.
                    _deviceRecognized.device = _deviceRecognized.device + "_copy_from_" + deviceReferent.name;
                    _deviceRecognized.name = deviceReferent.name + "_copy";
                    _deviceRecognized.pixelHeight = deviceReferent.pixelHeight;
                    _deviceRecognized.pixelWidth = deviceReferent.pixelWidth;


                    StartCoroutine(ServerDevice.createDevice(_deviceRecognized));

                }
                else
                {
                    txtToyToApply.color = listWaitingPieces[currentIndex].color;
                    // The next requested piece is shown in its colour, lowercased if the first
                    // piece set lower case.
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

        //callback of ScrollConstraint
        public void onScrollChanged(float _scroll)
        {

            // Scroll 1 is the first row and 0 the last. With 5 devices and scroll 0.6, index = 4 ×
            // 0.4 = 1.6, which Convert.ToInt32 rounds to 2.
            float index = (listCompatibleDeviceFromServer.Count - 1) * (1 - _scroll);
            int newDeviceIndex = Convert.ToInt32(index);

            deviceReferent = listCompatibleDeviceFromServer[newDeviceIndex];
            // Detection restarts with the selected device on every scroll callback, even when the
            // index has not changed, and reinitAskedPiece below then resets progress.
            M_Detection.DetectionManager.initDetection(null, deviceReferent);

            if (lastIndexOfDevice != newDeviceIndex)
            {
                // On met en gras le nouveau
                elementRollContainer.transform.GetChild(newDeviceIndex).GetComponent<Text>().fontStyle = FontStyle.Bold;
                // On rend normal l'ancien
                elementRollContainer.transform.GetChild(lastIndexOfDevice).GetComponent<Text>().fontStyle = FontStyle.Normal;
                //on met a jour l'index
                lastIndexOfDevice = newDeviceIndex;
            }
            reinitAskedPiece();
        }

        public void reinitAskedPiece()
        {
            currentIndex = 0;
            panelTuto.SetActive(true);
            txtToyToApply.color = listWaitingPieces[currentIndex].color;
            // Shows the id as stored, without the lowercasing that onPieceRead applies to later
            // pieces.
            txtToyToApply.text = listWaitingPieces[currentIndex].id;
        }


        public override void onSuccessLockPanel()
        {
            // When the inherited shouldSendEmail is set, a contact mail carrying errorFromServer
            // opens; otherwise the PreMenu scene loads.
            if (shouldSendEmail)
            {
                Application.OpenURL(NorvovelMainUtility.generateMailContactUs(errorFromServer));
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(NorvovelScenes.PreMenu.ToString());
            }
        }

    }
}
