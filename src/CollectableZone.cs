/*
 * Serializable list of collectable zones, with NONE first so that it is the default value.
 */
using UnityEngine;

[System.Serializable()]
public enum CollectableZone
{
	NONE,CITY, FOREST, AIRPORT, CITY_SF, FOREST_SUV, DESERT_SUV, MOUNTAIN_SUV
};
