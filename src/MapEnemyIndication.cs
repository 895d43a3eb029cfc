/*
 * Moves a UI marker by how far the player has moved since Start: world x adds to the marker's x
 * and world z subtracts from its y. Example: moving 3 along x and 2 along z shifts the marker by
 * +3 in x and -2 in y.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MapEnemyIndication : MonoBehaviour
{

    public Transform player;
    public RectTransform playerIndicator;
    Vector3 OriginalIndicatorPosition;
    Vector3 OriginalPosition;
    Vector3 offset = Vector3.zero;

    void Start()
    {
        // Falls back to the Player-tagged object when none is assigned.
        player = !player ? GameObject.FindGameObjectWithTag("Player").transform : player;
        OriginalPosition = player.position;
        OriginalIndicatorPosition = playerIndicator.position;
    }

    void Update()
    {
        offset = player.position - OriginalPosition;
        print(offset);
        playerIndicator.position = new Vector3(OriginalIndicatorPosition.x + offset.x, OriginalIndicatorPosition.y - offset.z, OriginalIndicatorPosition.z);
    }
}
