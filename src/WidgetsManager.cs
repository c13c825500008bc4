/*
 * Queues widget prefabs loaded from Resources and shows them one at a time under a given root.
 * CreateQueueWidgets resolves each name against pathToPrefabs, so "Bonus" loads
 * "Game/Widgets/[Widget] Bonus". Any widget that fails to load is skipped and logged as an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetQueue
{
    public GameObject Prefab;
    public string Name;
    public ParamsSignal ParamsWidget;

    public WidgetQueue(string name, ParamsSignal paramsWidget)
    {
        Name = name;
        ParamsWidget = paramsWidget;
    }

    public void SetPrefab(GameObject prefab)
    {
        Prefab = prefab;
    }
}
public class WidgetManager
{
    public List<WidgetQueue> widgetsList;
    public GameObject currentWidget;
    public string pathToPrefabs = "Game/Widgets/[Widget] ";

    public WidgetManager()
    {
        widgetsList = new List<WidgetQueue>();
    }

    public GameObject LoadWidget(string name)
    {
        return Resources.Load<GameObject>(pathToPrefabs + name);     
    }

    public void CreateQueueWidgets(WidgetQueue[] quens)
    {
        foreach (WidgetQueue item in quens)
        {
            GameObject prefab = LoadWidget(item.Name);
            if(prefab != null)
            {
                item.SetPrefab(prefab);
                widgetsList.Add(item);
            } else
            { Debug.LogErrorFormat("Невозможно загрузить виджет [{0}]", item.Name); }
        }
    }

    public IWidget Next(RectTransform root)
    {
        IWidget widget = null;

        // Each call first destroys the previous widget, so at most one widget is on screen; when
        // the queue is empty, Next returns null.
        if (currentWidget != null)
        {
            GameObject.Destroy(currentWidget);
        }

        if (widgetsList.Count > 0)
        {          
             // Takes the head of the queue, so widgets appear in the order they were queued.
             widget = GameObject.Instantiate(widgetsList[0].Prefab, root).GetComponent<IWidget>();
             widget.SetParam(widgetsList[0].ParamsWidget);
             widgetsList.RemoveAt(0);
             currentWidget = widget.gameObject;
        } 

        return widget;
    }
}
