/*
 * Serializable pool setup: each named pool lists prefabs, each with a name and total count.
 */
using System;
using UnityEngine;

[Serializable]
public class PrefabParticles
{
	[SerializeField]
	public string Name;
	public int Total;
	[SerializeField]
	public GameObject Prefab;
}

[Serializable]
public class TypePool
{
	[SerializeField]
	public string Name;

	[SerializeField]
	public PrefabParticles[] ListObject;
}
