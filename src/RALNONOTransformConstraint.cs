using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class RALNONOTransformConstraint
{
    public TransformType transformType;
    public Vector3 transformValue;
    /// <summary>
    /// When false, applying the constraint once is presumably enough.
    /// </summary>
    public bool everyFrame = true; //Does this constraint have to happen every frame
}
