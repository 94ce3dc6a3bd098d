/*
 * An empty InGameObject subclass; all of its behaviour comes from the base class.
 */
using UnityEngine;


public class FloatingTileShadow : InGameObject {

}
