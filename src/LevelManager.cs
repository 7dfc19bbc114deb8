/*
 * An empty MonoBehaviour: it declares no fields and handles no engine messages.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
}
