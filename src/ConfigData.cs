/*
 * Declares six static key bindings for moving, interacting and jumping; the class itself reads and
 * writes none of them.
 */
using UnityEngine;

public class ConfigData : MonoBehaviour
{
    [SerializeField] private static KeyCode upKeyCode;
    [SerializeField] private static KeyCode downKeyCode;
    [SerializeField] private static KeyCode leftKeyCode;
    [SerializeField] private static KeyCode rightKeyCode;
    [SerializeField] private static KeyCode InteractKeyCode;
    [SerializeField] private static KeyCode JumpKeyCode;
}
