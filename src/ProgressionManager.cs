/*
 * Keeps the reading progression of one or more named players in static state, loaded lazily from a
 * player-preferences string the first time any public method runs. Each player holds a zone,
 * sequence and activity tag such as z02.s03.a04. The current player's position is expanded into a
 * list of reached zone.sequence tags, which is rebuilt whenever that position or the current
 * player changes. Methods that change the roster or the position write the whole player list back
 * under the same key the loader reads. Tags are a letter followed by two digits, and tagToInt and
 * the intTo...Tag helpers convert them to and from numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selbenix.Utils;
using Selbenix.M_Localization;

public static class ProgressionManager 
{
	#region variables
	/// <summary>
	/// Guards the lazy load; initProgression(true) clears it so stored data is read again.
	/// </summary>
	private static bool isInitialized = false;

	private static List<Player> players;

	private static Player currentPlayer;

	private static List<string> currentPlayerProgressionTags;

	#endregion

	#region public methods

	/// <summary>
	/// Passing true discards the in-memory players, including a current player chosen with
	/// setCurrentPlayer, and reloads them from storage; false only loads if nothing is loaded yet.
	/// </summary>
	public static void initProgression(bool _forceInit)
	{
		if (_forceInit)
		{
			isInitialized = false;
		}

		initProgression();
	}

	#endregion

	#region private methods

	/// <summary>
	/// Initializes the progression.
	/// </summary>
	private static void initProgression()
	{
		if (!isInitialized)
		{
			//retrieve players List
			Players playersContainer = new Players();
			// The stored string is overlaid onto a fresh container, and its players are copied
			// into a new list that the rest of the class edits.
			JsonUtility.FromJsonOverwrite(PlayerPrefsUtility.get("lilreader_progression", string.Empty), playersContainer);
			players = new List<Player>();
			players.AddRange(playersContainer.players);

			//create new player if none exists
			if (players.Count > 0)
			{
				// After every load the first stored player becomes current, because the selection
				// made by setCurrentPlayer is not part of what saveProgression writes.
				currentPlayer = players[0];
			}
			else
			{
				//create default player
				Player newPlayer = new Player();
				// This default player exists only in memory until something calls saveProgression.
				newPlayer.name = "PlayerOne";
				newPlayer.currentZone = "z01";
				newPlayer.currentSequence = "s01";
				newPlayer.currentActivity = "a00";

				players.Add(newPlayer);
				currentPlayer = newPlayer;
			}

			currentPlayerProgressionTags = new List<string>();
			// The flag is set before generating tags because generateProgressionMainTags calls
			// initProgression while the flag is false.
			isInitialized = true;

			generateProgressionMainTags();
		}
	}

	/// <summary>
	/// Generates the progression tags.
	/// </summary>
	private static void generateProgressionMainTags()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		currentPlayerProgressionTags.Clear();

		// If any of the three parts is empty, the tag list stays empty.
		if (!currentPlayer.currentZone.Equals(string.Empty)
			&& !currentPlayer.currentSequence.Equals(string.Empty)
			&& !currentPlayer.currentActivity.Equals(string.Empty))
		{
			// Index i - 1 of this list is read as zone i, so the zones must come back in zone
			// order.
			List<Selbenix.M_Literacy.Zone> allModelZones = ZonesManager.getAllZones(false);

			int currentZoneDesired = tagToInt(currentPlayer.currentZone);
			int currentSequenceDesired = tagToInt(currentPlayer.currentSequence);
			int currentActivityDesired = tagToInt(currentPlayer.currentActivity) - 1;

			StringBuilder tagBuilder = new StringBuilder();

			// Example: at z02.s03, with zone 1 holding 4 sequences, the result is z01.s01 to
			// z01.s04 followed by z02.s01, z02.s02 and z02.s03. Every earlier zone contributes all
			// its sequences, and the current zone contributes only up to the current sequence.
			for (int i = 1; i <= currentZoneDesired; i++)
			{
				int countSeqInThisZone = 0;

				if (i == currentZoneDesired)
				{
					countSeqInThisZone = currentSequenceDesired;
				}
				else
				{
					countSeqInThisZone = allModelZones[i - 1].sequences.Count();
				}

				for (int j = 1; j <= countSeqInThisZone; j++)
				{
					// Reset so each tag is built from scratch; numbers below 10 get a leading zero
					// to match the two-digit tag form.
					tagBuilder.Length = 0;

					tagBuilder.Append("z");
					tagBuilder.Append((i < 10) ? "0" + i : i.ToString());

					tagBuilder.Append(".s");
					tagBuilder.Append((j < 10) ? "0" + j : j.ToString());

					currentPlayerProgressionTags.Add(tagBuilder.ToString().ToLower());
				}
			}
		}
	}

	/// <summary>
	/// Saves the progression.
	/// </summary>
	private static void saveProgression()
	{
		Players playersContainer = new Players();
		playersContainer.players.AddRange(players);

		// Writes the container's string form under the same key initProgression reads, replacing
		// the whole stored list on each call.
		PlayerPrefsUtility.set("lilreader_progression", playersContainer.ToString());
	}

	public static bool addPlayer(string _playerName, string _zone = "z01", string _sequence = "s01", string _activity = "a00")
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// Names are compared with exact, case-sensitive Equals. A duplicate returns false and
		// nothing is saved, and a newly added player does not become current.
		if (!players.Exists(player => player.name.Equals(_playerName)))
		{
			Player newPlayer = new Player();
			newPlayer.name = _playerName;
			newPlayer.currentZone = _zone;
			newPlayer.currentSequence = _sequence;
			newPlayer.currentActivity = _activity;

			players.Add(newPlayer);

			saveProgression();

			return true;
		}
		else
		{
			return false;
		}
	}

	public static bool addPlayerByTag(string _playerName, string _tag)
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// Only the first three dot-separated parts are used, as zone, sequence and activity
		// exactly as written; fewer than three parts returns false.
		string[] tagSplited = _tag.Split('.');

		if (tagSplited.Length >= 3)
		{
			string zoneTag = tagSplited[0];
			string sequenceTag = tagSplited[1];
			string activityTag = tagSplited[2];

			return addPlayer(_playerName, zoneTag, sequenceTag, activityTag);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns all names of existing player
	/// </summary>
	/// <returns>The all player names.</returns>
	public static List<string> getAllPlayerNames()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return players.Select(player => player.name).ToList();
	}

	public static void setCurrentPlayer(string _playerName)
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// An unknown or empty name leaves the current player unchanged, and nothing is saved here.
		Player selectedPlayer = players.Find(p => p.name.Equals(_playerName));

		if (selectedPlayer != null && !selectedPlayer.name.Equals(string.Empty))
		{
			currentPlayer = selectedPlayer;
			generateProgressionMainTags();
		}
	}

	public static string getCurrentPlayerName()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return currentPlayer.name;
	}

	public static void deleteCurrentPlayer()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// The last remaining player is never deleted. Otherwise the first player in the list
		// becomes current and the shortened list is saved.
		if (players.Count > 1)
		{
			players.Remove(currentPlayer);
			currentPlayer = players[0];
			generateProgressionMainTags();
			saveProgression();
		}
	}

	public static void updateCurrentPlayerProgression(string _tag, bool _forceSaveNewProgression = false)
	{
		if (!isInitialized)
		{
			initProgression();
		}

		string[] tagSplited = _tag.Split('.');

		if (tagSplited.Length >= 3)
		{
			// Unless forced, a tag behind the stored position is ignored, so replaying an earlier
			// activity does not move progress back.
			if (!_forceSaveNewProgression && !hasToSave(_tag))
				return;

			currentPlayer.currentZone = tagSplited[0];
			currentPlayer.currentSequence = tagSplited[1];

			// The first character of the third part is replaced with "a", so "x05" is stored as
			// "a05".
			string activity = tagSplited[2].Remove(0, 1);
			activity = activity.Insert(0, "a");
			currentPlayer.currentActivity = activity;

			generateProgressionMainTags();
			saveProgression();
		}
	}

	/// <summary>
	/// Compares zone, then sequence, then activity, as numbers. Example: with stored z02.s03.a04,
	/// tag z02.s03.a02 gives false, while z02.s04.a00, z03.s01.a00 and the same position all give
	/// true. Expects at least three parts, which updateCurrentPlayerProgression checks first.
	/// </summary>
	private static bool hasToSave(string _tag)
	{
		string[] tagSplited = _tag.Split('.');

		if (tagToInt(currentPlayer.currentZone) > tagToInt(tagSplited[0]))
		{
			return false; // dont save since zone in z01 < to what is reached
		}
		else if (tagToInt(currentPlayer.currentZone) == tagToInt(tagSplited[0]))
		{
			if (tagToInt(currentPlayer.currentSequence) > tagToInt(tagSplited[1]))
			{
				return false;  // dont save since sequence in Zzz.s01 < to what is reached
			}
			else if (tagToInt(currentPlayer.currentSequence) == tagToInt(tagSplited[1]) && tagToInt(currentPlayer.currentActivity) > tagToInt(tagSplited[2]))
			{
				return false; // dont save since activity in Zzz.sxx.a01/a00 < to what is reached
			}
		}

		return true;
	}

	public static void resetCurrentPlayerProgression()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// Forced, because hasToSave would reject moving back to the start.
		updateCurrentPlayerProgression("z01.s01.a00", true);
	}

	public static string getCurrentProgressionTag()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return currentPlayer.currentZone + "." + currentPlayer.currentSequence + "." + currentPlayer.currentActivity;
	}

	public static List<string> getProgressionMainTags()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		// Returns the live list, which is cleared and refilled in place on each regeneration, so a
		// held reference sees later changes.
		return currentPlayerProgressionTags;
	}

	public static int getCurrentZoneInt()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return tagToInt(currentPlayer.currentZone);
	}

	public static int getCurrentSequenceInt()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return tagToInt(currentPlayer.currentSequence);
	}

	public static int getCurrentActivityInt()
	{
		if (!isInitialized)
		{
			initProgression();
		}

		return tagToInt(currentPlayer.currentActivity);
	}

	/// <summary>
	/// Tags to int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="_tag">_tag exemple:z01 or s01 or a01</param>
	public static int tagToInt(string _tag)
	{
		// Reads the two characters after the prefix letter, so "z07" gives 7 and "s12" gives 12. A
		// tag shorter than three characters, or with non-digits there, throws.
		return int.Parse(_tag.Substring(1, 2));
	}

	/// <summary>
	/// Values below 10 are padded to two digits: 3 gives "z03" and 12 gives "z12". The next two
	/// helpers follow the same pattern.
	/// </summary>
	public static string intToZoneTag(int _int)
	{
		if (_int < 10)
		{
			return "z0" + _int;
		}
		return "z" + _int;
	}

	public static string intToSequenceTag(int _int)
	{
		if (_int < 10)
		{
			return "s0" + _int;
		}
		return "s" + _int;
	}

	public static string intToActivityTag(int _int)
	{
		if (_int < 10)
		{
			return "a0" + _int;
		}
		return "a" + _int;
	}

	#endregion
}
