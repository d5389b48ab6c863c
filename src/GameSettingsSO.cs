/*
 * An empty ScriptableObject type with no fields or behaviour.
 */
using UnityEngine;

public class GameSettingsSO : ScriptableObject
{
}
