/*
 * Reorders the engines of the video ad zones in MonetizationSettings to match remote config.
 * OnEnable loads the settings asset from Resources. When the asset has zones, it hands
 * dataAfterFetch a callback that takes the remote payload. That callback first snapshots every
 * zone's engine list into VideoZonesCopy. Then, for each remote zone, it rebuilds the live zone's
 * engine list from the snapshot in the remote order. Because lookups always use the snapshot, a
 * later payload can restore engines an earlier one dropped.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/AdZones")]
public class VideoAdZones_Remote : RemoteConfigData<RemoteVideoAdZonesData>
{
    private MonetizationSettings monetizationSettings;
    [System.NonSerialized]
    private List<AdZoneArray> VideoZonesCopy;
    
    public void OnEnable()
    {
         // Returns null if no asset of that name and type is under a Resources folder, and the
         // next line then throws.
         monetizationSettings = Resources.Load<MonetizationSettings>("Monetization Settings");

        if (monetizationSettings.VideoZones != null  &&  monetizationSettings.VideoZones.Count > 0)
        {
            dataAfterFetch(videoData =>
            {
                // The snapshot is taken once, from the settings as they stand before this object
                // applies any remote order.
                if (VideoZonesCopy == null)
                {
                    VideoZonesCopy = new List<AdZoneArray>();
                    monetizationSettings.VideoZones.ForEach(videoZone =>
                    {
                        List<AdZone> adZones = new List<AdZone>();
                        videoZone.engineZones.ForEach(adZone =>
                        {
                            // Fresh lists and AdZone objects keep the snapshot apart from the live
                            // lists it later replaces.
                            adZones.Add(new AdZone()
                            {
                                engine = adZone.engine,
                                zone = adZone.zone
                            });
                        });
                        VideoZonesCopy.Add(new AdZoneArray()
                        {
                            zoneName = videoZone.zoneName,
                            _engineZones = adZones
                        });
                    });
                }
                
                if (videoData.remoteVideoAdZones != null  &&  videoData.remoteVideoAdZones.Count > 0)
                {
                    videoData.remoteVideoAdZones.ForEach(videoZone =>
                    {
                        // Zones are matched by name, and a remote zone missing from the snapshot
                        // is skipped.
                        var videoZoneCopy = VideoZonesCopy.Find(x => x.zoneName == videoZone.zoneName);
                        var liveVideoZone = monetizationSettings.VideoZones.Find(x => x.zoneName == videoZone.zoneName);

                        if (videoZoneCopy!= null)
                        {
                            List<AdZone> orderedEngineZones = new List<AdZone>();
                            // Engine names build the new list in remote order. Unknown names are
                            // dropped, and each match is the first snapshot entry of that engine
                            // type. For example, ["UnityAdsEngine","TapsellEngine"] gives Unity
                            // Ads then Tapsell, or only Unity Ads in Arabic.
                            videoZone.engines.ForEach(engineName =>
                            {
                                AdZone adZoneEngine = null;
                                switch (engineName)
                                {
                                    case "DeemaEngine":
                                        // Deema, Tapsell and Tapligh are left out while the
                                        // language is Arabic.
                                        if (!LanguageInfo.isArabicLanguage)
                                        {
                                            adZoneEngine = videoZoneCopy.engineZones.Find(y => y.engine is DeemaEngine);
                                        }
                                        break;
                                    
                                    case "TapsellEngine":
                                        if (!LanguageInfo.isArabicLanguage)
                                        {
                                            adZoneEngine = videoZoneCopy.engineZones.Find(y => y.engine is TapsellEngine);
                                        }
                                        break;
                                    
                                    case "TaplighEngine":
                                        if (!LanguageInfo.isArabicLanguage)
                                        {
                                            adZoneEngine = videoZoneCopy.engineZones.Find(y => y.engine is TaplighEngine);
                                        }
                                        break;
                                    
                                    case "UnityAdsEngine":
                                        adZoneEngine = videoZoneCopy.engineZones.Find(y => y.engine is UnityAdsEngine);
                                        break;
                                    
                                    case "AdMobEngine":
                                        adZoneEngine = videoZoneCopy.engineZones.Find(y => y.engine is UnityAdsEngine);
                                        break;
                                }

                                if (adZoneEngine != null)
                                {
                                    orderedEngineZones.Add(adZoneEngine);   
                                }
                                
                                
                            });

                            // The live zone gets a new list, so engines absent from the remote
                            // list no longer appear in it.
                            liveVideoZone._engineZones = orderedEngineZones;

                        }

                    });
                    
                }
                
            });
        }
    }
}
