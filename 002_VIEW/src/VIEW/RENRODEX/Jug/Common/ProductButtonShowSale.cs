/*
 * Hides the sale stamp each time the button is enabled and shows it when ShowSaleSprite is called.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ProductButtonShowSale : MonoBehaviour
	{
		
		public Transform saleStamp;
		

		void OnEnable()
		{
			if (saleStamp)
			{
				saleStamp.gameObject.SetActive(false);
			}
		}
		
		
		public void ShowSaleSprite()
		{
			saleStamp.gameObject.SetActive(true);
		}
		
		
	}
}
