/*
 * Reads stick and buttons from Rewired player 0 and returns zero or false while the global
 * disabled flag or this instance's disabledLocal is set. Each enabled instance is listed in Cache
 * by object name. Pause events set disabledLocal on all of them except objects named PauseMenu or
 * PauseCursor.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static Dictionary<string, InputController> Cache = new Dictionary<string, InputController>();
    //global disable
    public static bool disabled = false;
    //local disable
    public bool disabledLocal;

    private Rewired.Player player1;

    private void Start()
    {
        // Fetched in Start, so input reads before the first Start find player1 null.
        player1 = Rewired.ReInput.players.GetPlayer(0);
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // Keyed by object name: two enabled controllers with the same name make Add throw, and
        // renaming one while enabled makes Remove miss it.
        Cache.Add(transform.name, this);
        PauseMenu.Pause += Paused;
    }

    private void OnDisable()
    {
        Cache.Remove(transform.name);
        PauseMenu.Pause -= Paused;
    }

    private void Paused(bool p)
    {
        if (transform.name != "PauseMenu" && transform.name != "PauseCursor")
        {
            // Pause menu objects keep their input so the menu still works while paused.
            disabledLocal = p;
        }
    }

    public Vector3 Axis1()
    {
        if (disabled || disabledLocal)
        {
            return Vector3.zero;
        }

        // Axis 0 drives x and axis 1 drives z, giving movement on the horizontal plane.
        Vector3 axis = new Vector3(player1.GetAxis(0), 0, player1.GetAxis(1));
        //deadzone
        if (axis.sqrMagnitude < 0.01f)
        {
            axis = Vector3.zero;
        }
        //normalize
        if (axis.sqrMagnitude > 1)
        {
            axis.Normalize();
        }
        return axis;
    }

    /// <summary>
    /// press 0 reads held, 1 pressed this frame and 2 released this frame; any other value reads
    /// held. The other button methods use the same scheme.
    /// </summary>
    public bool Start(int press = 0)
    {
        if (disabled || disabledLocal)
        {
            return false;
        }

        switch (press)
        {
            case 1: return player1.GetButtonDown(6);
            case 2: return player1.GetButtonUp(6);
            default: return player1.GetButton(6);
        }
    }

    public bool Attack(int press = 0)
    {
        if (disabled || disabledLocal)
        {
            return false;
        }

        switch (press)
        {
            case 1: return player1.GetButtonDown(3);
            case 2: return player1.GetButtonUp(3);
            default: return player1.GetButton(3);
        }
    }

    public bool Special(int press = 0)
    {
        if (disabled || disabledLocal)
        {
            return false;
        }

        switch (press)
        {
            case 1: return player1.GetButtonDown(4);
            case 2: return player1.GetButtonUp(4);
            default: return player1.GetButton(4);
        }
    }

    public bool Jump(int press = 0)
    {
        if (disabled || disabledLocal)
        {
            return false;
        }

        switch (press)
        {
            case 1: return player1.GetButtonDown(2);
            case 2: return player1.GetButtonUp(2);
            default: return player1.GetButton(2);
        }
    }

    public bool Etc(int press = 0)
    {
        if (disabled || disabledLocal)
        {
            return false;
        }

        switch (press)
        {
            case 1: return player1.GetButtonDown(5);
            case 2: return player1.GetButtonUp(5);
            default: return player1.GetButton(5);
        }
    }
}
