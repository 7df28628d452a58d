// Stands in for Standard Assets' ColorCorrectionEffect: an image effect on a camera, here only switched on and off.
using UnityEngine;

public class ColorCorrectionEffect : MonoBehaviour
{
}
