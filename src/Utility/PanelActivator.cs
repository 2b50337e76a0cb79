/*
 * Shows a panel for the given number of seconds and then hides it. The caller must run it with
 * StartCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace Utility {

    public static class PanelActivator {

        public static IEnumerator ActivatePanelTemporaryCorout( float time, GameObject panel ) {
            panel.SetActive( true );
            yield return new WaitForSeconds( time );
            panel.SetActive( false );
        }
    }
}
