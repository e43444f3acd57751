/*
 * One part of the endless road; the obstacles placed on it are its children.
 */
using UnityEngine;

public class TerrainPart : MonoBehaviour
{
    public int IndexNumber { get; set; }
}
