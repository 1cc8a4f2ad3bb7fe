/*
 * Empty component, listed under Managers in the Add Component menu.
 */
using UnityEngine;
using PathologicalGames;

[AddComponentMenu("Managers/Map LightMap Manager")]
public class MapLightMapManager : MonoBehaviour 
{
}
