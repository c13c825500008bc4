/*
 * Instantiates window prefabs under root, looked up by their GameObject name. Screens open at
 * once. Modal windows open one at a time: while one is shown, later requests wait in a first-in,
 * first-out queue, and the next opens when the current one fires OnHide. Every opened window is
 * tracked until it hides, and it goes through Init, SetParams and Show in that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WindowManager : AbstractManager
{
    /// <summary>
    /// Window and screen prefabs, opened by their names.
    /// </summary>
    public List<GameObject> prefabs;
    public Transform root;

    List<AbstractWindow> windows = new List<AbstractWindow>();
    /// <summary>
    /// Entries are taken from index 0, so queued modals open in the order they were requested.
    /// </summary>
    List<WindowQueue> queue = new List<WindowQueue>();
    /// <summary>
    /// Set while a modal window is shown, and cleared by that window's OnHide.
    /// </summary>
    AbstractWindow modalWindow;

    public override void OnInit() { }

    /// <summary>
    /// Opens the screen at once.
    /// </summary>
    public AbstractWindow CreateScreen(string name, ParamsSignal @params)
    {
        return Open(GetPrefab(name), @params);
    }

    /// <summary>
    /// Opens a modal window, or queues it while another modal window is open.
    /// </summary>
    public AbstractWindow CreateWindow(string name, ParamsSignal @params)
    {
        var prefab = GetPrefab(name);
        if (modalWindow != null)
        {
            // The caller gets null here. The window opens later, when the current modal hides.
            queue.Add(new WindowQueue(prefab, @params));
            return null;
        }

        return OpenModal(prefab, @params);
    }

    public T GetWindow<T>() where T : AbstractWindow
    {
        return windows.OfType<T>().FirstOrDefault(x => x != null);
    }

    AbstractWindow OpenModal(GameObject prefab, ParamsSignal @params)
    {
        modalWindow = Open(prefab, @params);
        if (modalWindow != null)
        {
            // Subscribing here lets the next queued window open when this one hides.
            modalWindow.OnHide += OnModalHide;
        }
        return modalWindow;
    }

    void OnModalHide()
    {
        // Cleared before the queue is read, so that OpenModal can set the next window, or leave
        // null when the queue is empty.
        modalWindow = null;
        if (queue.Count > 0)
        {
            var next = queue[0];
            queue.RemoveAt(0);
            OpenModal(next.prafab, next.paramsModal);
        }
    }

    AbstractWindow Open(GameObject prefab, ParamsSignal @params)
    {
        if (prefab == null)
        {
            return null;
        }

        // The prefab's root object must carry the AbstractWindow component.
        var window = Instantiate(prefab, root).GetComponent<AbstractWindow>();
        windows.Add(window);
        // The list drops the window when it hides. GetWindow additionally skips entries that Unity
        // reports as destroyed.
        window.OnHide += () => windows.Remove(window);
        // Init runs before SetParams, and Show comes last, after both.
        window.Init();
        window.SetParams(@params);
        window.Show();
        return window;
    }

    GameObject GetPrefab(string name)
    {
        // The first prefab in list order whose name matches exactly is used. When none matches, an
        // error is logged and null is returned.
        var prefab = prefabs.FirstOrDefault(x => x.name == name);
        if (prefab == null)
        {
            Debug.LogError("[WindowManager] No window " + name);
        }
        return prefab;
    }
}
