/*
 * Serializable, so a clip, its volume and its loop flag show in Unity's Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Sound {
	public AudioClip clip;
	public float volume = 1f;
	public bool loop;
}
