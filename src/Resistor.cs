/*
 * Colours a resistor's icon and bridge image to match its distCureType, showing NULL as yellow and
 * leaving any other unlisted value unchanged. The same switch runs in Start and in OnRenderObject.
 * Because of ExecuteInEditMode, the render hook also runs in the editor, so a change made in the
 * inspector recolours both images without entering play mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Resistor : MonoBehaviour {
  /// <summary>
  /// Read in both Start and OnRenderObject, so a change made after Start still appears on the next
  /// render.
  /// </summary>
  public ColorEnum distCureType; // assign in inspector

  // drawing component
  public Image bridgeImg;
  public Image myIcon;

  // for linking up
  public ConnectorHole connectorHole1;
  public ConnectorHole connectorHole2;


  // Use this for initialization
  void Start() {
    switch(distCureType)
    {
      case ColorEnum.NULL:
        myIcon.color = Color.yellow;
        bridgeImg.color = Color.yellow;
        break;
      case ColorEnum.RED:
        myIcon.color = Color.red;
        bridgeImg.color = Color.red;
        break;
      case ColorEnum.GREEN:
        myIcon.color = Color.green;
        bridgeImg.color = Color.green;
        break;
      case ColorEnum.BLUE:
        myIcon.color = Color.blue;
        bridgeImg.color = Color.blue;
        break;
      case ColorEnum.WHITE:
        myIcon.color = Color.white;
        bridgeImg.color = Color.white;
        break;
      default:
        break;
    }
  }

  // Update is called once per frame
  void Update() {
  }

  /// <summary>
  /// Unity calls this after a camera renders the scene, so the colours are applied again on every
  /// rendered frame.
  /// </summary>
  void OnRenderObject() {
    switch(distCureType)
    {
      case ColorEnum.NULL:
        myIcon.color = Color.yellow;
        bridgeImg.color = Color.yellow;
        break;
      case ColorEnum.RED:
        myIcon.color = Color.red;
        bridgeImg.color = Color.red;
        break;
      case ColorEnum.GREEN:
        myIcon.color = Color.green;
        bridgeImg.color = Color.green;
        break;
      case ColorEnum.BLUE:
        myIcon.color = Color.blue;
        bridgeImg.color = Color.blue;
        break;
      case ColorEnum.WHITE:
        myIcon.color = Color.white;
        bridgeImg.color = Color.white;
        break;
      default:
        break;
    }
  }
}
