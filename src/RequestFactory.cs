/*
 * Builds a request dictionary holding the function name, plus a param entry only when parameters
 * are given; for null parameters the key is left out.
 */
using System.Collections.Generic;

public class RequestFactory
{
	public static Dictionary<string, object> CreateRequestDictionary(string function, Dictionary<string, object> paramObject)
	{
		Dictionary<string, object> jsonObject = new Dictionary<string, object>()
		{
			{ "function", function },
		};

		if (paramObject != null)
		{
			jsonObject.Add("param", paramObject);
		}

		return jsonObject;
	}
}
