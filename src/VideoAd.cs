/*
 * Lets a UI button or a caller show a rewarded video from a zone picked by name in the inspector,
 * trying each engine bound to that zone. Awake resolves the zone from MonetizationToolsManager
 * settings, preloads every engine's ad and routes showEvent to OnShowResult. Update polls
 * readiness every two seconds. showVideoAd starts a coroutine that cycles through the engines
 * until one is ready or time runs out, and the attempt, the result and any timeout are all
 * published through showEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using NaughtyAttributes;
using MonetizationTools;

[Serializable]
public class VideoAdEvent : UnityEvent<AdEventArgs> { }

public class VideoAd : MonoBehaviour
{
    private MonetizationSettings setting { get => MonetizationToolsManager.settings; }
    [CustomDropdown("zones")]
    public string zoneId;



    private AdZoneArray Zone;


    protected virtual void OnShowResult(AdEventArgs result)
    {
        checkForReadyAd();
        Debug.unityLogger.Log("VideoAd", result);
    }
	
    private DropdownList<string> zones
    {
        get {
            DropdownList<string> zones = new DropdownList<string>();
            // A "None" choice comes first, then one entry per configured video zone, each using
            // the zone name as both label and value.
            zones.Add("None","none");
            foreach (var zone in setting.VideoZones)
            {
                zones.Add(zone.zoneName,zone.zoneName);
            }
            return zones;
        }
    }

    void zoneExist(Action existAction)
    {
        if(Zone != null){
            if(Zone.engineZones.Count > 0){
                existAction();
            }
            else {
                Debug.LogError("no activated engine founded in zone( "+Zone.zoneName+" )");
            }
        }
        else {
            Debug.LogError("Please select one Zone");
        }
    }

    Button button;

    [HideInInspector]
    public bool isReadyToShow;

    void checkForReadyAd()
    {
        // Once set, the flag stays true until showVideoAd clears it.
        if (isReadyToShow || Zone == null) return;
        foreach (var VideoEngineZone in Zone.engineZones)
        {
            if (VideoEngineZone.engine.readyToShow(VideoEngineZone.zone))
            {
                isReadyToShow = true;
                return;
            }
        }
    }



    bool tryingToShow = false;

    private void Awake()
    {
        tryingToShow = false;
        button = GetComponent<Button>();

        if (button != null)
                button.onClick.AddListener(showVideoAd);

        showEvent.AddListener(OnShowResult);

        // Find yields null when no zone has this name, and zoneExist then only logs an error, so
        // nothing is preloaded.
        Zone = setting.VideoZones.Find(x => x.zoneName == zoneId);
        zoneExist(()=>{
                foreach (var VideoEngineZone in Zone.engineZones)
                {
                    VideoEngineZone.engine.preLoadVideoAd(VideoEngineZone.zone);
                }
            });
    }

    public virtual void OnEnable()
    {
        deltaTime = 0;

        updateButton();
    }

    float deltaTime = 0;

    void updateButton()
    {
    }

    protected virtual void Update()
    {
        deltaTime += UnityEngine.Time.deltaTime;
        if (deltaTime > 2)
        {
            checkForReadyAd();
            updateButton();
            deltaTime = 0;
        }
    }

    public VideoAdEvent showEvent;
    private void OnDestroy()
    {
        showEvent.RemoveAllListeners();

        if (button != null)
            button.onClick.RemoveListener(showVideoAd);
    }


    public virtual void showVideoAd()
    {
        if (tryingToShow) return;

        isReadyToShow = false;
        updateButton();

        // The coroutine starts only when the zone has at least one engine, which tryToShowAd
        // relies on when it indexes engineZones.
        zoneExist(()=>{
                showEvent.Invoke(AdEventArgs.VideoAdTryingToShow);
                StartCoroutine(tryToShowAd());
        });

    }

    IEnumerator tryToShowAd(float timeOut = 5)
    {
        float time = 0;

        int i = 0;
        tryingToShow = true;

        // Engines are polled round robin, one per frame: with three engines i runs 0, 1, 2, 0 and
        // so on. time grows by frame time only on misses, so at 60 frames per second the default 5
        // seconds allows about 300 tries.
        while (time <= timeOut)
        {
            if (Zone.engineZones[i].engine.readyToShow(Zone.engineZones[i].zone))
            {
                
                // Cleared before the show so the timeout branch below does not fire after a
                // successful hand-off.
                tryingToShow = false;
                Zone.engineZones[i].engine.showVideoAd(Zone.engineZones[i].zone,
                    (AdEventArgs result)=>
                    {
                        showEvent.Invoke(result);
                    });
                break;
            }
            else
            {
                time += UnityEngine.Time.deltaTime;
                if (i < Zone.engineZones.Count-1)
                    i++;
                else
                    i = 0;




                yield return new WaitForEndOfFrame();
            }
        }

        if (tryingToShow)
        {
            tryingToShow = false;

            showEvent.Invoke(AdEventArgs.VideoAdLoadTimeOut);
        }
    }
}
