/*
 * Holds two arrays of audio clips, music tracks and collectable sound effects, as an
 * editor-created asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AudioResources", menuName = "CUSTOM/Create Audio Resources Contailer", order = 6)]
public class AudioResources : ScriptableObject
{
	public AudioClip[] musicTracks;
    public AudioClip[] collectableSFX;
}
