/*
 * Plain holders for adventure activity data read from JSON; each row pairs an id with a data sheet
 * string, and the wrapper holds a list of these rows.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv{
public class AdventureActivitiesJSON{ 
	public AdventureActivitiesJSON(){}	
	public string id { get; set; }
	public string json_data_sheet { get; set; }
} // WRAPPER CLASS

public class AdventureSpreadsheetJSON{ 
	public List<AdventureActivitiesJSON> adventure_activities;
	public AdventureSpreadsheetJSON(){} // WRAPPER CLASS
}
}
