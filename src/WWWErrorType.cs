/// <summary>
/// Error kinds starting at 1, so the default value 0 matches no member.
/// </summary>
public enum WWWErrorType
{
    None = 1,
    NotFound,
    AccessFailed,
}
