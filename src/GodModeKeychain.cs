/*
 * Debug panel that, once started, refreshes a set of text fields every second with the keychain
 * status and the profile of the current keychain user. startUpdate launches a polling coroutine
 * that calls updateInfo, and stopUpdate halts it together with any other coroutine on this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class GodModeKeychain : MonoBehaviour
{

	[SerializeField]
	private NorvovelText tokenOk;
	[SerializeField]
	private NorvovelText nameUser;
	[SerializeField]
	private NorvovelText mailUser;
	[SerializeField]
	private NorvovelText typeUser;
	[SerializeField]
	private NorvovelText langueUser;
	[SerializeField]
	private NorvovelText countryUser;
	[SerializeField]
	private NorvovelText productUser;
	[SerializeField]
	private NorvovelText childrenUser;
	[SerializeField]
	private NorvovelText deviceUser;
	[SerializeField]
	private NorvovelText tokenUser;
	[SerializeField]
	private NorvovelText numberUser;
	[SerializeField]
	private NorvovelText letterUser;
	[SerializeField]
	private NorvovelText letterLowUser;

	/// <summary>
	/// Each call starts another loop, so calling it twice without stopUpdate in between refreshes
	/// twice per second.
	/// </summary>
	public void startUpdate () {
		StartCoroutine(coroutCheckAccountManager());
	}
	public void stopUpdate () {
		StopAllCoroutines();
	}

	IEnumerator coroutCheckAccountManager()
	{
		while(true)
		{			
			updateInfo();
			yield return new WaitForSeconds(1);
		}
	}

	void updateInfo () {
		tokenOk.text = AccountManager.getKeychainStatus().ToString();
		User user = AccountManager.getCurrentUserInKeychain();
		nameUser.text = user.firstName;
		mailUser.text = user.email;
		typeUser.text = user.typeName;
		langueUser.text = user.language;
		countryUser.text = user.country;
		// Lists are flattened with '|': children named Ana and Leo show as 'Ana|Leo', and an empty
		// list shows an empty string.
		productUser.text = string.Join("|", user.products.Select(p => p.typeString).ToArray());
		childrenUser.text = string.Join("|", user.children.Select(c => c.firstName).ToArray());
		deviceUser.text = string.Join("|", user.devices.Select(d => d.device).ToArray());
		tokenUser.text = user.token;
		// bool.ToString gives 'True' or 'False', lowered here to 'true' or 'false'.
		numberUser.text = user.hasSmartNumbers.ToString().ToLower();
		letterUser.text = user.hasSmartLetters.ToString().ToLower();
		letterLowUser.text = user.hasSmartLettersLow.ToString().ToLower();
	}
}
