/*
 * Data for one test in the options menu: its title, parallel option ID and label lists, and the
 * active option's index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ABTestQAObject
{
    public string title;
    public int activeOption;
    public List<string> optionIDs = new List<string>();
    public List<string> optionText = new List<string>();

    public ABTestQAObject()
    {
    }
}
