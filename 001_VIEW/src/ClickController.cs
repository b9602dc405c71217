/*
 * Sends each left click that hits a collider to every INav component on this GameObject: Start
 * collects them once, Update polls the mouse button, and ChooseNextLocation raycasts from the main
 * camera and passes the hit point with an identity rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;

public class ClickController : MonoBehaviour
{
    private List<INav> navs = new List<INav>();

    void Start ()
    {
        var behaviors = GetComponents<MonoBehaviour>();

        foreach (MonoBehaviour behavior in behaviors)
        {
            if (behavior is INav)
            {
                navs.Add(behavior as INav);
            }
        }

    }
	
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ChooseNextLocation();
        }
    }
	
    void ChooseNextLocation()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
		
        if (Physics.Raycast(ray,out hit))
        {
            foreach (INav nav in navs)
            {
                nav.navInfo.NavigateTo(hit.point, Quaternion.identity);
            }
        }
    }
}
