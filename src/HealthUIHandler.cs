/*
 * Draws health as a row of LiveElement icons. A MaxHealth change rebuilds the row from prefab
 * under root, and a Health change fills the first icons to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthUIHandler : MonoBehaviour
{
    public HealthData healthData;
    public GameObject prefab;
    public Transform root;
    public List<LiveElement> elements;

    // Start is called before the first frame update
    void Start()
    {
        elements = new List<LiveElement>();

        healthData = Toolbox.Instance.GetBind<HealthData>();
        healthData.MaxHealth.OnChange += SetMaxHealth;
        healthData.Health.OnChange += SetLiveBar;
    }

    void SetLiveBar(int value)
    {
        elements.ForEach(x => x.SetEnable(false));
        // Health 2 of 3 enables the first two icons. Values above the icon count fill every icon,
        // and zero or negative values leave all of them empty.
        for (int i = 0; i < value && i < elements.Count; i++)
        {
            elements[i].SetEnable(true);
        }
    }

    void SetMaxHealth(int max)
    {
        elements.ForEach(x => Destroy(x.gameObject));
        elements.Clear();

        for (int i = 0; i < max; i++)
        {
            var element = Instantiate(prefab, root).GetComponent<LiveElement>();
            elements.Add(element);
        }
        // Fresh icons are filled from the current Health at once, rather than waiting for its next
        // change.
        SetLiveBar(healthData.Health.Value);
    }
}
