/*
 * A plain serializable copy of the eight saved Settings fields, filled by Settings.Serialize and
 * read back by Settings.Deserialize.
 */
using System;
using UnityEngine;

[Serializable]
public class SettingsData
{
    [SerializeField] public int controllerID;
    [SerializeField] public bool sfx;
    [SerializeField] public float sfxVolume;
    [SerializeField] public float carSfxVolume;
    [SerializeField] public float uiSfxVolume;
    [SerializeField] public bool audio;
    [SerializeField] public float audioVolume;
    [SerializeField] public int AA;
}
