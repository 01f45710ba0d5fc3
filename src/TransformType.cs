/// <summary>
/// Translation and rotation come in global and local forms; scale only local.
/// </summary>
public enum TransformType {
    TRANSLATION_GLOBAL,
    TRANSLATION_LOCAL,
    ROTATION_GLOBAL,
    ROTATION_LOCAL,
    SCALE_LOCAL,
}
