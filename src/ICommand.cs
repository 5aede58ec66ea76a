using UnityEngine;

/// <summary>
/// A single parameterless action. It is a separate type from Cynelor.ICommand.
/// </summary>
public interface ICommand
{
    void Do();
}
