// The host's part: the unlock scenes (Unlock, UnlockSamsung) and the PreMenu's way to them, to buying and to
// restoring the unlock. The pieces asked for are read over the whole screen while the unlock view shows.
using System.Linq;
using Selbenix.Framework;
using Selbenix.M_Detection;
using Selbenix.Scenes.Unlock;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        #region Unlock

        /// <summary>The PreMenu's unlock, buy and restore buttons, with the store's spinner and popups.</summary>
        private static void unlockButtons(GameObject root)
        {
            opens(root, "BtnUnlock", NorvovelButtonOpenEvent.Scene, "scene", nameof(NorvovelScenes.Unlock));
            var buy = Host.add<BuyUnlockPurchase>(root, "Purchase");
            Host.button(root, "BtnBuy", buy.DoBuyPurchase);
            var restore = Host.add<RestoreUnlockPurchase>(root, "Restore");
            Host.button(root, "BtnRestore", restore.DoRestorePurchase);
            foreach (GameObject go in new[] { buy.purchaseErrorPopup, buy.purchaseSuccessPopup, buy.m_spinner, restore.restoreErrorPopup, restore.restoreSuccessPopup, restore.spinner })
                go.SetActive(false);
        }

        private static void unlock()
        {
            unlockScreen<Unlock>(out GameObject root, out Unlock unlock);
            Host.set(unlock, "tabImgBalls", Enumerable.Range(1, 4).Select(i => Host.add<NorvovelImage>(Host.get<GameObject>(unlock, "panelUnlockView"), "Ball" + i)).ToArray());
            unlock.gameObject.AddComponent<NorvovelChangeScene>();
            Host.get<GameObject>(unlock, "imgSmileyFace").SetActive(false);
        }

        /// <summary>The reference tablets are rows of a scroll list, made from a row prefab; the list tells where it stopped.</summary>
        private static void unlockSamsung()
        {
            unlockScreen<UnlockSamsung>(out GameObject root, out UnlockSamsung unlock);
            Host.get<GameObject>(unlock, "panelTuto").AddComponent<EndAnimationForwarder>();
            var scroll = Host.get<ScrollConstraint>(unlock, "scrollContraint");
            scroll.onScrollEnd.AddListener(unlock.onScrollChanged);
            Host.get<GameObject>(unlock, "elementRollContainer").transform.SetParent(scroll.transform);
            using (Engine.asset())
                Host.set(unlock, "prefabElementRoll", Host.make("DeviceRow", typeof(NorvovelText), typeof(ScrollRow)));
        }

        /// <summary>A row of a scroll list: a tap on it scrolls the list to it, as a swipe that ends there would.</summary>
        private class ScrollRow : MonoBehaviour, IPointerClickHandler
        {
            public void OnPointerClick(PointerEventData _data)
            {
                var scroll = GetComponentInParent<ScrollConstraint>();
                scroll.SetScroll(1 - transform.GetSiblingIndex() * scroll.step);
                scroll.OnEndDrag(_data);
            }
        }

        /// <summary>The controller with its panels (only the piece asked for shown at first) and, in the unlock view, a reader over the whole screen.</summary>
        private static void unlockScreen<T>(out GameObject root, out T unlock) where T : UnlockAbstract
        {
            root = Host.screen(typeof(T).Name).gameObject;
            unlock = Host.add<T>(root, "Controller");
            tracks(unlock.gameObject.AddComponent<NorvovelAnalyticsEventTracker>(), "AppUnlock");
            // The error text, localised, lies in the error panel
            NorvovelText error = Host.set(Host.get<NorvovelText>(unlock, "txtDisplayError"), "isLocalized", true);
            error.transform.SetParent(Host.get<GameObject>(unlock, "panelDisplayError").transform, false);
            foreach (string panel in new[] { "panelUnlockedView", "panelDisplayError", "panelLock" })
                Host.get<GameObject>(unlock, panel).SetActive(false);
            Host.button(Host.get<GameObject>(unlock, "panelUnlockedView"), "BtnSuccess", unlock.onClickBtnSuccess);
            var reader = Host.place(Host.make("Reader", typeof(Image), typeof(UnityDetectionHandler)), Host.get<GameObject>(unlock, "panelUnlockView").transform, 960, 600, 1920, 1200);
            Host.get<UnityDetectionHandlerEvent>(reader.GetComponent<UnityDetectionHandler>(), "onPieceReadEvent").AddListener(unlock.onPieceRead);
        }

        #endregion
    }
}
