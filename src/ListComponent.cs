using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a static list of enabled components for each type T, so Interactable and Item have
/// separate registries. Overrides of OnEnable or OnDisable must call the base.
/// </summary>
public abstract class ListComponent<T> : MonoBehaviour where T : MonoBehaviour
{
    private static readonly List<T> instances = new List<T>();

    public static IReadOnlyList<T> Instances => instances;

    protected virtual void OnEnable()
    {
        instances.Add(this as T);
    }

    protected virtual void OnDisable()
    {
        instances.Remove(this as T);
    }
}
