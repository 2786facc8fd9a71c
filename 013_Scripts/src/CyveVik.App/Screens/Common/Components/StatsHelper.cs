/*
 * Rewrites a legacy UI Text every frame with Photon's counts of players overall, in rooms, and on
 * the master server, using a three-line format.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

namespace CyveVik.App.Screens.Common.Components
{
	public class StatsHelper : MonoBehaviour
	{
		private const string TextFormat = "Stats: Players: {0}\nPlayers in Rooms: {1}\nPlayers not in Rooms: {2}\n";

		[SerializeField]
		private Text _textStats = null;

		private void Update()
		{
			var playersCount = PhotonNetwork.CountOfPlayers;
			var playersInRoomsCount = PhotonNetwork.CountOfPlayersInRooms;
			var playersNotInRoomsCount = PhotonNetwork.CountOfPlayersOnMaster;

			_textStats.text = string.Format(TextFormat, playersCount, playersInRoomsCount, playersNotInRoomsCount);
		}
	}
}
