// Stands in for the in-game log viewer Reporter: keeps the settings the game gives it and draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>Whether the log window is open.</summary>
    public bool show;

    /// <summary>How many circles drawn on screen open the window.</summary>
    public int numOfCircleToShow;
}
