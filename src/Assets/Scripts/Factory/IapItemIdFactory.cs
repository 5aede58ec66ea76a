/*
 * Turns a list of product ids into a MiniJSON string of the form {"productIds":[...]}, converting
 * each item with Convert.ToString. A null argument gives an empty string; a non-null argument that
 * is not a List<object> makes the as-cast yield null, and Select then throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace Assets.Scripts.Factory
{
	public class IapItemIdFactory
	{
		public static string CreateIapProductAsset(object items)
		{
			if (items == null)
			{
				return string.Empty;
			}

			var idList = (items as List<object>).Select(item => Convert.ToString(item)).ToList();

			var jsonStr = Json.Serialize(new Dictionary<string, object>() { { "productIds", idList } });

			return jsonStr;
		}
	}
}
