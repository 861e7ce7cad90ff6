using UnityEngine;

/// <summary>
/// Declares no members; derived classes supply all behaviour.
/// </summary>
public class EventScripts : MonoBehaviour
{
    // this class is a base class other scripts derive from
}
