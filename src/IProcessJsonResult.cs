/*
 * Declares one method, in namespace Http, that is handed a JsonHelper to process.
 */
using UnityEngine;

namespace Http
{
public interface IProcessJsonResult
{
    void ProcessResult(JsonHelper jsonData);
}
}
