/*
 * Shows at most one of three error panels, chosen by the configuration DetectionManager reports.
 * The check runs at Start outside the Editor. It is also handed to DetectionManager when the
 * try-again button reinitializes detection.
 */
using Selbenix.M_Detection;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
	public class MenuDetection : MonoBehaviour
	{

		#region serialized fields

		[Header("Panels Cloud Error")]
		[SerializeField] private GameObject _panelCloudNotCompatible;
		[SerializeField] private GameObject _panelCloudNotSet;
		[SerializeField] private GameObject _panelCloudNoInternet;

		#endregion

		#region getters

		private GameObject panelCloudNotCompatible => _panelCloudNotCompatible;
		private GameObject panelCloudNotSet => _panelCloudNotSet;
		private GameObject panelCloudNoInternet => _panelCloudNoInternet;

		#endregion

		#region unity methods

		private void Start()
		{
			// In the Editor the check is skipped, so the panels keep the state they have in the
			// scene.
			if (!Application.isEditor) {
				checkNorvovelDetectionConfiguration ();
			}
		}
			
		#endregion

		#region public methods

		public void onClickBtnTryAgain()
		{
			// Hands the panel check to initDetection as a callback instead of calling it directly
			// here.
			DetectionManager.initDetection(checkNorvovelDetectionConfiguration, null);
		}

		public void onSuccessLockContactUs()
		{
			Application.OpenURL(NorvovelMainUtility.generateMailContactUs("Device not set"));
		}

		#endregion

		#region private methods

		/// <summary>
		/// All three panels are hidden first, so a configuration not listed in the switch leaves
		/// none of them visible.
		/// </summary>
		private void checkNorvovelDetectionConfiguration()
		{
			panelCloudNotCompatible.SetActive(false);
			panelCloudNotSet.SetActive(false);
			panelCloudNoInternet.SetActive(false);
			switch (DetectionManager.configuration)
			{
				case DetectionConfiguration.Incompatible:
					panelCloudNotCompatible.SetActive(true);
					break;
				case DetectionConfiguration.NotSet:
					panelCloudNotSet.SetActive(true);
					break;
				case DetectionConfiguration.NoInternet:
					panelCloudNoInternet.SetActive(true);
					break;
			}
		}

		#endregion
	}
}
