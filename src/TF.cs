/// <summary>
/// Bool stored as an int in settings: False is 0 and True is 1.
/// </summary>
public enum TF
{
    False = 0,
    True = 1
}
