/// <summary>
/// Base of the steps a cutscene runs one after another; each subclass carries what its step needs.
/// </summary>
public class CutsceneSubEvent
{
}
