// Stands in for Rewired (input devices): players whose buttons, axes and button bindings the host sets;
// nothing is read from real devices.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();
    }

    public class PlayerHelper
    {
        readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        public IList<Player> Players => new List<Player>(players.Values);
        public Player GetPlayer(int playerId) => players.TryGetValue(playerId, out var p) ? p : players[playerId] = new Player { id = playerId };
    }

    public class Player
    {
        public int id;
        /// <summary>Host: action id to its button state, and to its axis value.</summary>
        public readonly Dictionary<int, bool> Buttons = new Dictionary<int, bool>();
        public readonly Dictionary<int, float> Axes = new Dictionary<int, float>();
        public readonly ControllerHelper controllers = new ControllerHelper();
        public bool GetButton(int actionId) => Buttons.TryGetValue(actionId, out var b) && b;
        /// <summary>The negative side of an axis action: true while its value is below zero.</summary>
        public bool GetNegativeButton(int actionId) => GetAxis(actionId) < 0;
        public float GetAxis(int actionId) => Axes.TryGetValue(actionId, out var v) ? v : 0;
        public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId) => new Vector2(GetAxis(xAxisActionId), GetAxis(yAxisActionId));
    }

    public class ControllerHelper
    {
        public bool hasMouse, hasKeyboard = true;
        public int joystickCount;
        public readonly MapHelper maps = new MapHelper();
    }

    public class MapHelper
    {
        /// <summary>Host: action id to the name of the button first bound to it.</summary>
        public readonly Dictionary<int, string> ButtonBindings = new Dictionary<int, string>();
        public ActionElementMap GetFirstButtonMapWithAction(int actionId) =>
            ButtonBindings.TryGetValue(actionId, out var name) ? new ActionElementMap { elementIdentifierName = name } : null;
    }

    public class ActionElementMap
    {
        public string elementIdentifierName;
    }
}
