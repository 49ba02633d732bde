// Stand-in for the Wwise sound engine (AkSoundEngine, AK.Wwise.Event): a plain replacement with the
// members the game calls, not the engine. Nothing is heard: each event and state is printed.
using UnityEngine;

public static class AkSoundEngine
{
    private static uint lastPlayingId;

    // a new non-zero playing id for each event
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        Player.Print("[wwise] " + eventName + " on " + gameObject.name);
        return ++lastPlayingId;
    }

    public static void SetState(string stateGroup, string state)
    {
        Player.Print("[wwise] state " + stateGroup + " = " + state);
    }
}

namespace AK.Wwise
{
    [System.Serializable]
    public class Event
    {
        public string Name = "";

        public uint Post(GameObject gameObject) => AkSoundEngine.PostEvent(Name, gameObject);
    }
}
