/*
 * Exposes a command's protocol as any enum, plus its byte content and length.
 */
using UnityEngine;


public interface INetCmd 
{
    System.Enum Protocol { get; }
    byte[] Content { get; }
    int Length { get; }
}
