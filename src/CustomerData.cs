/*
 * Describes one customer type: its animator controller, its pooled parts, and four lists of audio
 * options for entering, leaving, happy and unhappy moments. Each audio option carries a scene
 * filter. For one moment, GetAudioList returns a new list of the events whose filter admits the
 * active scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "Customer Data", menuName = "Gameplay/Customers/Customer Data", order = 51)]
public class CustomerData : ScriptableObject
{
    [Serializable]
    public class AudioData
    {
        public enum FilterType
        {
            blacklist, whitelist
        }
        [SerializeField]
        SimpleAudioEvent audioEvent;
        [SerializeField]
        FilterType myFilterType;
        /// <summary>
        /// FormerlySerializedAs lets lists saved under the old field name load into this one.
        /// </summary>
        [SerializeField, FormerlySerializedAs("newFilterList")]
        List<string> filterList;
        public SimpleAudioEvent AudioEvent {
            get {
                return audioEvent;
            }}

        public FilterType MyFilterType {
            get {
                return myFilterType;
            }}

        public List<string> FilterList { get => filterList; }
    }
    
    public enum AudioType {
        enter,
        exit,
        happy,
        unhappy
    }

    [SerializeField] private RuntimeAnimatorController controller;
    [SerializeField] private PooledMonobehaviour parts;
    [SerializeField] 
    public List<AudioData> enterAudioList;
    [SerializeField]
    public List<AudioData> happyAudioList;
    [SerializeField]
    public List<AudioData> unhappyAudioList;
    [SerializeField]
    public List<AudioData> exitAudioList;

    public RuntimeAnimatorController Controller => this.controller;

    public PooledMonobehaviour Parts => this.parts;

    public List<SimpleAudioEvent> GetAudioList(AudioType type) {
        List<SimpleAudioEvent> ret = new List<SimpleAudioEvent>();
        // Starts with the enter list so the variable is set even for an enum value the switch does
        // not list.
        var targetList = enterAudioList;
        switch (type) {
            case AudioType.enter: targetList = enterAudioList; break;
            case AudioType.exit: targetList = exitAudioList; break;
            case AudioType.happy: targetList = happyAudioList; break;
            case AudioType.unhappy: targetList = unhappyAudioList; break;
        }

        for (int i = 0; i < targetList.Count; i++) {
            // Keeps an entry when its whitelist status equals scene membership. A whitelist passes
            // only when the active scene is listed, and a blacklist passes only when the scene is
            // absent, so an empty blacklist admits every scene.
            if ((targetList[i].MyFilterType == AudioData.FilterType.whitelist) == (targetList[i].FilterList.Contains(SceneManager.GetActiveScene().name))) {
                ret.Add(targetList[i].AudioEvent);
            }
        }

        return ret;
    }
}
