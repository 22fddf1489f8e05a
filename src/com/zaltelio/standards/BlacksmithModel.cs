/*
 * Holds shared blacksmith state: the forge array and a list of card IDs, both settable.
 */
using System.Collections.Generic;
using Game.Backend.DataModels;
using UnityEngine;

namespace com.zaltelio.standards
{

	public class BlacksmithModel : BlacksmithElement
	{
		public BlacksmithData.ForgeData[] ForgeList { get; set; }
		public List<int> cardsList { get; set; }

		private void Start()
		{

		}
	}
}
