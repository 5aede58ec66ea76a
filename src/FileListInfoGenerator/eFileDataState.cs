/*
 * Enumerates file data states with explicit values 0 to 3.
 */
namespace FileListInfoGenerator
{
    public enum eFileDataState
    {
        Common = 0,
        New = 1,
        Update = 2,
        Lost = 3,
    }
}
