/*
 * Derives from EventScripts and adds no members of its own.
 */
using UnityEngine;

public class IntroScript : EventScripts
{
}
