/*
 * Base for actions that run on Exe and are undone on Reset. Success starts false.
 */
using UnityEngine;

public abstract class BaseAction : MonoBehaviour
{
    public bool Success = false;

    public abstract void Exe();

    public abstract void Reset();
}
