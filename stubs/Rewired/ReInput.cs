// Stand-in for Rewired's input system: the manager component makes ReInput ready, and each player
// reads the Input stand-in's axis or button of the same meaning as the action id.
namespace Rewired
{
	public static class ReInput
	{
		public static PlayerHelper players { get; internal set; }

		public class PlayerHelper
		{
			readonly Player[] list = { new Player() };

			public Player GetPlayer(int playerId)
			{
				return list[playerId];
			}
		}
	}

	// The prefab that GameManager instantiates carries this component; it keeps itself across loads.
	public class InputManager : UnityEngine.MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			ReInput.players = new ReInput.PlayerHelper();
		}
	}

	public class Player
	{
		// Action ids: 0 move x, 1 move z, 2 jump, 3 attack, 4 special, 5 etc, 6 start.
		static readonly string[] actions = { "Horizontal", "Vertical", "Jump", "Attack", "Special", "Etc", "Start" };

		public float GetAxis(int actionId)
		{
			return UnityEngine.Input.GetAxis(actions[actionId]);
		}

		public bool GetButton(int actionId)
		{
			return UnityEngine.Input.GetButton(actions[actionId]);
		}

		public bool GetButtonDown(int actionId)
		{
			return UnityEngine.Input.GetButtonDown(actions[actionId]);
		}

		public bool GetButtonUp(int actionId)
		{
			return UnityEngine.Input.GetButtonUp(actions[actionId]);
		}
	}
}
