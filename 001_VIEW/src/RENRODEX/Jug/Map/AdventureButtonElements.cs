/*
 * Two MonoBehaviours that only hold inspector-assigned references to the widgets of a map
 * adventure button and of a challenge-style button. Neither has any methods, so whatever drives
 * these buttons reads and toggles the fields directly.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Map
{
	public class AdventureButtonElements:MonoBehaviour
	{
		public UITexture[] icons;
		public UISprite coloredBackground;
		public int id;

		/// <summary>
		/// Nothing here keeps purchaseInfo, costs and costIcons the same length.
		/// </summary>
		public GameObject[] purchaseInfo;
		public UILabel[] costs;
		public UITexture[] costIcons;

		public UILabel progress;

		public GameObject enabledBackground;
		public GameObject disabledBackground;
		public GameObject progressDisplay;

		public UIButton button;

		/// <summary>
		/// canAffords and cantAffords are separate objects, so showing the right one means setting
		/// each of them active or inactive.
		/// </summary>
		public GameObject canAffords;
		public GameObject cantAffords;

		public Animator shine;

		public Animator highlight;
	}

	public class AdventureButtonChallengeElements : MonoBehaviour
	{
		public UITexture[] icons;
		public UITexture[] bw_icons;
		public UILabel progressLabel;
		public UILabel adventureTitle;
		public UIButton button;
		public GameObject AchievementDisplay;
		public GameObject BoughtButLocked;
		public UISprite achieve1;
		public UISprite achieve2;
		public UISprite achieve3;
		public UISprite accuracy1;
		public UISprite accuracy2;
		public UISprite accuracy3;
		public UISprite speed1;
		public UISprite speed2;
		public UISprite speed3;
		public GameObject disabledState;
		public GameObject activeState;
		public GameObject corner;
		public GameObject progress;
		public UISprite store;
		public UISprite timer;
		public Animator highlight;
		public GameObject Purchase_FX;
	}
}
