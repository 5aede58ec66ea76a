/*
 * Accepts any response and ignores it entirely, including any error field.
 */
using UnityEngine;

public class DefaultResult : Http.IProcessJsonResult
{
    public DefaultResult()
    {
    }

    public void ProcessResult(JsonHelper jsonData)
    {
    }
}
