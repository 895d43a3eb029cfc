/*
 * Holds one static flag, isShowingMap, shared without any instance.
 */
using UnityEngine;

public class IndicatorDistance : MonoBehaviour
{
    public static bool isShowingMap;
}
