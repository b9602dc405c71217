/*
 * Binds adventure names to the buttons of a map panel and scrolls the panel to a chosen adventure.
 * SetData runs three steps in order. FindButtons groups buttons under their MapDifficultyPath
 * parent, SetButtons assigns names by path index and fills buttonMap, and SetHighlight marks the
 * first unfinished adventure on each path. CenterOn starts an eased horizontal tween that Update
 * advances and ForceCenter finishes. ShowTransition spawns a marker that travels between two
 * buttons. Lookups by name go through buttonMap, so names it does not hold are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPanelView : BaseMenuView
	{
		public static readonly string PRESSED = "PRESSED";

		[Inject]
		public IObjectivesModel objectivesModel {get; set;}
		
		/// <summary>
		/// Paths in the order GetComponentsInChildren returns them; path i receives the i-th inner
		/// list passed to SetData.
		/// </summary>
		List<MapDifficultyPath>								paths = new List<MapDifficultyPath>();
		Dictionary<MapDifficultyPath,List<AdventureButtonView>>	buttons = new Dictionary<MapDifficultyPath, List<AdventureButtonView>>();
		/// <summary>
		/// Maps each adventure name to its button and is rebuilt by SetButtons; when a name
		/// repeats, the first button registered keeps it.
		/// </summary>
		Dictionary<string, AdventureButtonView>				buttonMap = new Dictionary<string, AdventureButtonView>();
		
		/// <summary>
		/// The button whose parent is not a path; if several qualify, the last one found is kept.
		/// </summary>
		private AdventureButtonView 	root;

		private UIScrollView 	scrollView;
		/// <summary>
		/// tweenFrom is the starting offset, currentPos is the offset already applied, and
		/// tweenTimer counts down from tweenTime seconds.
		/// </summary>
		private Vector2 		tweenFrom;
		private float			tweenTimer;
		private float			tweenTime = 1f;
		private Vector2			currentPos;
		private string			tweenAdventure;
		private bool			tweening;

		override public void init()
		{
			scrollView = GetComponentInChildren<UIScrollView>();
			
			MapPanelElements elements = GetComponent<MapPanelElements>();
			if (elements != null) {
				tweens = elements.tweens;
			}else {
				Debug.LogError("Could not find map panel elements.");
			}

			base.init();
		}
		public void SetData(List<List<string>> adventures, string _root)
		{
			// By default GetComponentsInChildren skips inactive objects, so a search from an
			// inactive hierarchy would find no buttons; an inactive panel keeps its earlier
			// assignment.
			if (!this.gameObject.activeInHierarchy)
				return;
			
			FindButtons();
			SetButtons(adventures, _root);
			SetHighlight();
		}
		
		void FindButtons()
		{
			var adventure_buttons = GetComponentsInChildren<AdventureButtonView>();
			var map_buttons = GetComponentsInChildren<MapDifficultyPath>();
			
			buttons.Clear();
			paths.Clear();
			root = null;
			
			paths.AddRange(map_buttons);
			for (int i = 0; i < paths.Count; i++)
			{
				buttons.Add(map_buttons[i], new List<AdventureButtonView>());
			}
				
			for (int i = 0; i < adventure_buttons.Length; i++)
			{
				MapDifficultyPath adj_btn = adventure_buttons[i].transform.parent.GetComponent<MapDifficultyPath>();
				
				if (adj_btn == null)
				{
					root = adventure_buttons[i];
				}				
				else
				{
					buttons[adj_btn].Add(adventure_buttons[i]);
				}
			}
		}
		
		void SetButtons(List<List<string>> adventures, string _root)
		{
			buttonMap.Clear();

			for (int i = 0; i < adventures.Count; i++)
			{
				MapDifficultyPath path = paths[i];
				List<AdventureButtonView> column = buttons[path];
							
				for (int j = 0; j < adventures[i].Count; j++)
				{
					// Extra adventures for a path are dropped with an error. Buttons past the end
					// of the list keep whatever adventure they already held.
					if (j >= column.Count)
					{
						Debug.LogError("Trying to stuff too many adventures into this map. Adventures: " + adventures[i].Count + " Map: " + gameObject.name + " Path: " + path.gameObject.name + " Capacity: " + column.Count);
						break;
					}
					column[j].adventure = adventures[i][j];
					RegisterButton(column[j]);
				}
			}
			
			if (!string.IsNullOrEmpty(_root) && root != null)
			{
				root.adventure = _root;
				RegisterButton(root);
			}
		}
		
		private void RegisterButton(AdventureButtonView abv)
		{
			if (!buttonMap.ContainsKey(abv.adventure))
			{
				buttonMap.Add(abv.adventure, abv);
			}
			else
			{
				Debug.LogError("Adventure specified twice on the map: " + abv.adventure);
			}
		}
		
		public void SetHighlight()
		{
			foreach(KeyValuePair<MapDifficultyPath,List<AdventureButtonView>> kvp in buttons)
			{
				List<AdventureButtonView> column = kvp.Value;
				
				// Stays -1 when every named adventure on the path is complete or the path has
				// none, and then no button on it is lit. For example, states complete, incomplete,
				// incomplete light index 1 only. The root is in no column, so this never changes
				// it.
				int first_incomplete = -1;
				
				for (int i = 0; i < column.Count; i++)
				{
					string adventure = column[i].adventure;
					if (string.IsNullOrEmpty(adventure))
						continue;
					
					ActivityVO adventure_vo = objectivesModel.activities[adventure];
					ActivityState state = new ActivityState(adventure_vo);

					if (!state.IsComplete())
					{
						if (first_incomplete == -1)
						{
							first_incomplete = i;
						}
					}
				}
				
				for (int i = 0; i < column.Count; i++)
				{
					if (i == first_incomplete)
					{
						column[i].SetHighlight(true);
					}
					else
					{
						column[i].SetHighlight(false);
					}
				}
			}
		}
		
		public void CenterOn(string adventure)
		{			
			if (!buttonMap.ContainsKey(adventure))
				return;
			
			if (scrollView != null)
			{
				tweening = true;
				tweenTimer = tweenTime;
				tweenFrom = currentOffset(adventure);
				currentPos = tweenFrom;
				tweenAdventure = adventure;
			}
		}
		
		public void ForceCenter(string adventure)
		{			
			if (!buttonMap.ContainsKey(adventure))
				return;
			
			if (scrollView != null)
			{
				Vector2 diff = currentOffset(adventure);
				scrollView.MoveAbsolute(new Vector3(diff.x, 0, 0));
			}
		}
		
		/// <summary>
		/// Turns the button's screen position into its offset from the viewport centre, scales x by
		/// the camera aspect, then negates and doubles it. For example, viewport x 0.75 with aspect
		/// 1.5 gives (0.25 × 1.5) × −2 = −0.75. Callers use only x.
		/// </summary>
		private Vector2 currentOffset(string adventure)
		{
			if (scrollView != null)
			{
				UIPanel panel = scrollView.panel;
				Vector3 world = panel.anchorCamera.WorldToScreenPoint(buttonMap[adventure].transform.position);
				Vector3 relative = panel.anchorCamera.ScreenToViewportPoint(world);
				Vector2 diff = new Vector2((relative.x - 0.5f) * panel.anchorCamera.aspect, relative.y - 0.5f);

				diff *= -2;
				
				return diff;
			}
			return Vector2.zero;
		}
		
		/// <summary>
		/// Does nothing unless both names are registered and the elements hold a transition prefab.
		/// The spawned object starts at the previous button, and MapTransistion carries it to the
		/// next one.
		/// </summary>
		public void ShowTransition(string prev_adv, string next_adv)
		{			
			if (!buttonMap.ContainsKey(prev_adv) || !buttonMap.ContainsKey(next_adv))
				return;
			
			MapPanelElements elements = GetComponent<MapPanelElements>();
			
			if (elements.transition == null)
				return;
				
			GameObject trans = NGUITools.AddChild(gameObject, elements.transition);
			trans.transform.position = buttonMap[prev_adv].transform.position;
			MapTransistion mt = trans.GetComponent<MapTransistion>();
			
			mt.SetPath(buttonMap[prev_adv].transform, buttonMap[next_adv].transform);
		}
		
		override public void Update()
		{
			if (tweening)
			{
				tweenTimer -= Time.deltaTime;
				if (tweenTimer > 0f)
				{
					// Linear progress from 0 to 1 is reshaped by a logistic curve centred on 0.5
					// with steepness 12, which eases in and out. Progress 0 maps to about 0.0025,
					// 0.5 to 0.5, and 1 to about 0.9975.
					float lerp = 1 - (tweenTimer / tweenTime);
					lerp = 1 / (1 + Mathf.Exp(-(lerp-0.5f)*12));
					Vector2 next = Vector2.Lerp(tweenFrom, Vector2.zero, lerp);
					// Moving by the change since the last frame makes the steps add up to the
					// eased path from tweenFrom toward a zero offset.
					Vector2 diff = currentPos - next;
					scrollView.MoveAbsolute(new Vector3(diff.x, 0, 0));

					currentPos = next;
				}
				else
				{
					// The curve never reaches exactly 1, so when time runs out the offset is
					// measured again and cancelled in one move.
					ForceCenter(tweenAdventure);
					tweening = false;
				}
			}
			base.Update();
		}
	}
}
