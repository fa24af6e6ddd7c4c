/*
 * Extend Transform with hierarchy walks: set fonts, colors and layers over all descendants,
 * destroy components of one type, find children by name or tag, and build a slash-separated path.
 * The font, color and destroy helpers collect components through
 * GetComponentsInChildrenRecursively, which includes inactive objects and the parent itself. Label
 * recoloring happens only when PlatformDependentConstants.IsPlanetCraft is true.
 */
using System;
using System.Collections.Generic;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using UnityEngine;

public static class TransformExtensions
{
    public static void ChangeLabelFont(this Transform transform, UnityEngine.Object font)
    {
        // A null transform is logged and the call returns, instead of the ArgumentNullException
        // the component search would throw.
        if (transform == null)
        {
            SLogger.LogError(SLogger.LogComponents.GUI, "Argument transform is null in ChangeLabelFont");
            return;
        }
        var labels = transform.GetComponentsInChildrenRecursively<UILabel>();
        for (var i = 0; i < labels.Length; i++)
        {
            // Advanced labels that report SupportsFontChange as false keep their font.
            if (labels[i] is UILabelAdvanced && !((UILabelAdvanced)labels[i]).SupportsFontChange)
            {
                continue;
            }

            labels[i].ambigiousFont = font;
            // On this platform every label whose font was changed is also forced to white.
            if (PlatformDependentConstants.IsPlanetCraft)
            {
                labels[i].color = Color.white;
            }
        }
    }

    public static void ChangeLabelFontColor(this Transform transform)
    {
        // Does nothing unless IsPlanetCraft; with no null check, a null transform throws from the
        // component search.
        if (!PlatformDependentConstants.IsPlanetCraft)
        {
            return;
        }
        var labels = transform.GetComponentsInChildrenRecursively<UILabel>();
        for (var i = 0; i < labels.Length; i++)
        {
            labels[i].color = Color.white;
        }
    }

    public static void ChangeLayersRecursively(this Transform parent, string name)
    {
        // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
        var layer = LayerMask.NameToLayer(name);
        ChangeLayersRecursively(parent, layer);
    }

    public static void ChangeLayersRecursively(this Transform parent, int layer)
    {
        parent.gameObject.layer = layer;
        // Enumerating a Transform yields its direct children, and the recursion reaches every
        // deeper descendant.
        foreach (Transform child in parent)
        {
            child.gameObject.layer = layer;
            ChangeLayersRecursively(child, layer);
        }
    }

    /// <summary>
    /// Destroys the component recursively.
    /// </summary>
    /// <param name="trans">Parent transform for destroying.</param>
    /// <typeparam name="T">T - Destroyed component</typeparam>
    public static void DestroyComponentRecursively<T>(this Transform trans) where T : UnityEngine.Component
    {
        var comps = GetComponentsInChildrenRecursively<T>(trans);
        for (var i = 0; i < comps.Length; i++)
        {
            // Object.Destroy takes effect at the end of the frame, so the components still exist
            // for the rest of this one.
            UnityEngine.Object.Destroy(comps[i]);
        }
    }

    /// <summary>
    /// Finds the direct first child with given name, recursively.
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentNullException">parent.</exception>
    public static Transform FindChildRecursively(this Transform parent, string name)
    {
        if (parent == null)
            throw new ArgumentNullException("parent");

        // Depth-first: each child is compared, then its subtree is searched, before the next
        // sibling. The parent's own name is never compared, and the first match wins.
        for (var i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                return parent.GetChild(i);
            }

            var r = FindChildRecursively(parent.GetChild(i), name);
            if (r != null)
            {
                return r;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the all direct children with given name, recursively.
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="name">Name.</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentNullException">parent.</exception>
    public static Transform[] FindChildrenRecursively(this Transform parent, string name)
    {
        if (parent == null)
            throw new ArgumentNullException("parent");

        var list = new List<Transform>();

        // Collects every matching descendant in the same depth-first order, with the parent
        // excluded; no match gives an empty array.
        for (var i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                list.Add(parent.GetChild(i));
            }

            FindChildrenRecursivelyWorker(parent.GetChild(i), name, list);
        }

        return list.ToArray();
    }

    public static Transform FindChildTagRecursively(this Transform parent, string tag)
    {
        if (parent == null)
            throw new ArgumentNullException("parent");

        for (var i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).CompareTag(tag))
            {
                return parent.GetChild(i);
            }

            var r = FindChildTagRecursively(parent.GetChild(i), tag);
            if (r != null)
            {
                return r;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the components in children recursively.
    /// </summary>
    /// <param name="parent">Parent transform.</param>
    /// <returns>Children found components.</returns>
    /// <exception cref="System.ArgumentNullException">parent.</exception>
    public static T[] GetComponentsInChildrenRecursively<T>(this Transform parent) where T : UnityEngine.Component
    {
        if (parent == null)
            throw new ArgumentNullException("parent");

        // true includes inactive objects; the parent's own components are part of the result.
        return parent.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// Gets the path.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <returns></returns>
    public static string GetPath(this Transform transform)
    {
        var path = transform.name;
        // Walks up to the root, prepending names, e.g. 'Root/Panel/Button'.
        while (transform.parent != null)
        {
            transform = transform.parent;
            path = transform.name + "/" + path;
        }
        return path;
    }

    private static void FindChildrenRecursivelyWorker(Transform parent, string name, ICollection<Transform> result)
    {
        for (var i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                result.Add(parent.GetChild(i));
            }

            FindChildrenRecursivelyWorker(parent.GetChild(i), name, result);
        }
    }
}
