/*
 * A persistent singleton that finds AbstractManager components on itself and in each loaded scene,
 * and calls OnInit once per manager. Awake publishes Instance, clears the static caches and hooks
 * sceneLoaded, so every scene load scans again. GetManager caches managers by type and inits them
 * lazily, so a manager fetched before the scan still gets OnInit first. GetBind and
 * GetSriptableObject look up objects from the scene's installers and from the inspector list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Toolbox : MonoBehaviour
{
    public static Toolbox Instance { get; private set; }

    public List<ScriptableObject> scriptableObjects;

    static readonly Dictionary<System.Type, AbstractManager> managers = new Dictionary<System.Type, AbstractManager>();
    static readonly HashSet<AbstractManager> initedManagers = new HashSet<AbstractManager>();

    List<AbstractInstaller> installers = new List<AbstractInstaller>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // These caches are static and outlive a Toolbox, so a new instance drops the entries an
        // earlier one left behind.
        managers.Clear();
        initedManagers.Clear();
        // The lambda runs on every later scene load. Managers that already got OnInit are skipped
        // by the set in Init.
        SceneManager.sceneLoaded += (scene, mode) => InitManagers();
        InitManagers();
    }

    /// <summary>
    /// Calls OnInit of every manager on the Toolbox and in the loaded scene, before their Start.
    /// </summary>
    void InitManagers()
    {
        foreach (var manager in GetComponents<AbstractManager>().Concat(FindObjectsOfType<AbstractManager>()))
        {
            Init(manager);
        }
    }

    static void Init(AbstractManager manager)
    {
        // HashSet.Add returns false for a manager that is already present. OnInit therefore runs
        // at most once per manager instance, until Awake clears the set.
        if (initedManagers.Add(manager))
        {
            manager.OnInit();
        }
    }

    public static T GetManager<T>() where T : AbstractManager
    {
        AbstractManager manager;
        // Unity's overloaded == makes a destroyed manager from an earlier scene compare equal to
        // null, so it is looked up again.
        if (!managers.TryGetValue(typeof(T), out manager) || manager == null)
        {
            // Components on the Toolbox are searched before the scene.
            manager = Instance.GetComponent<T>() ?? FindObjectOfType<T>();
            // A miss is stored as null, so the next call searches again.
            managers[typeof(T)] = manager;
        }

        if (manager != null)
        {
            Init(manager);
        }
        return manager as T;
    }

    /// <summary>
    /// The object of type T that the current scene's installers bind.
    /// </summary>
    public T GetBind<T>()
    {
        // The list is rebuilt when it is empty or when an installer has been destroyed, for
        // example after a scene change. Installers whose containers are still null get Init first.
        if (installers.Count == 0 || installers.Any(x => x == null))
        {
            installers = FindObjectsOfType<AbstractInstaller>().ToList();
            foreach (var installer in installers)
            {
                if (installer.containers == null)
                {
                    installer.Init();
                }
            }
        }

        // Gives the first container of type T, taking installers in FindObjectsOfType order. Gives
        // default(T) when no installer binds one.
        return installers.Where(x => x.containers != null)
                         .SelectMany(x => x.containers)
                         .OfType<T>()
                         .FirstOrDefault();
    }

    public T GetSriptableObject<T>() where T : ScriptableObject
    {
        // Gives the first match in list order, or null when none matches.
        return scriptableObjects.OfType<T>().FirstOrDefault();
    }
}
