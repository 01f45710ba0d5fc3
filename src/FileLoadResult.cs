/// <summary>
/// Outcome of loading a save file.
/// </summary>
public enum FileLoadResult
{
    SUCCESS,
    FILE_NOT_FOUND,
    FILE_INVALID,
    OTHER_EXCEPTION
}
