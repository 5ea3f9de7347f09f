// Stand-in for the Spine runtime (spine-csharp and spine-unity 3.6): the classes that src/Spine
// does not hold, and SkeletonGraphic, whose AnimationState plays the animations of a plain
// animation data file on the engine's frame clock and raises their named events.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    /// <summary>
    /// AtlasPage has no members here, unlike spine-csharp's AtlasPage, which holds a page's name,
    /// texture, format and filter settings.
    /// </summary>
    public class AtlasPage
    {
    }

    /// <summary>
    /// Skeleton here has no members and plays no part in the animation below, unlike spine-csharp's
    /// Skeleton, which holds the bones, slots and skin that AnimationState.Apply poses.
    /// </summary>
    public class Skeleton
    {
    }

    public class EventData
    {
        // Internal in spine-csharp, where CompoundView's `e.Data.name` compiles because the runtime
        // is built into the game's assembly. This stand-in is a separate assembly, so it is public.
        public string name;

        internal EventData(string name)
        {
            // A null name is accepted here, whereas spine-csharp's EventData constructor throws
            // ArgumentNullException for it.
            this.name = name;
        }
    }

    /// <summary>
    /// Event here holds only its data and time; spine-csharp's Event also has Int, Float and String
    /// properties carrying the event's values.
    /// </summary>
    public class Event
    {
        internal readonly float time;

        internal Event(EventData data, float time)
        {
            Data = data;
            this.time = time;
        }

        public EventData Data { get; private set; }
    }

    /// <summary>One animation of the data file: its length and its events in time order.</summary>
    internal class Animation
    {
        internal readonly float duration;
        internal readonly List<Event> events;

        internal Animation(float duration, List<Event> events)
        {
            this.duration = duration;
            this.events = events;
        }
    }

    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal readonly Animation animation;
        internal readonly bool loop;
        internal float delay;
        internal float trackTime;
        internal bool started;
        internal TrackEntry next;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            this.animation = animation;
            this.loop = loop;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event animationEvent);

        const float Epsilon = 1e-4f;

        readonly Dictionary<string, Animation> animations;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Only Complete and Event are ever raised by this stub; spine-csharp's AnimationState also
        /// raises Start, Interrupt, End and Dispose, for example when ClearTracks drops entries.
        /// </summary>
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        internal AnimationState(Dictionary<string, Animation> animations)
        {
            this.animations = animations;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary>
        /// Queues an animation after the last one of the track. On an empty track it starts after
        /// delay seconds; otherwise delay counts from the start of the previous entry, and a delay
        /// of 0 or less means when the previous entry (or its current loop) ends.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation;
            if (animationName == null || !animations.TryGetValue(animationName, out animation))
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            var entry = new TrackEntry(trackIndex, animation, loop);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry last = tracks[trackIndex];
            if (last == null)
            {
                tracks[trackIndex] = entry;
                entry.delay = delay;
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            last.next = entry;
            if (delay <= 0f)
            {
                float duration = last.animation.duration;
                if (last.loop && duration > 0f)
                {
                    delay += duration * (1 + (int)(last.trackTime / duration + Epsilon));
                }
                else
                {
                    delay += duration;
                }
            }
            entry.delay = delay;
            return entry;
        }

        /// <summary>Advances every track by delta seconds.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                float trackDelta = delta;
                if (current.delay > 0f)
                {
                    current.delay -= trackDelta;
                    if (current.delay > Epsilon)
                    {
                        continue;
                    }
                    trackDelta = -current.delay;
                    current.delay = 0f;
                    Play(current, -1f, trackDelta);
                    continue;
                }
                float from = current.started ? current.trackTime : -1f;
                current.trackTime += trackDelta;
                Play(current, from, current.trackTime);
            }
        }

        /// <summary>
        /// Raises what an entry meets between two track times (events, then Complete at each
        /// end), then moves on to the next queued entry once its delay has passed.
        /// </summary>
        void Play(TrackEntry entry, float from, float to)
        {
            for (int guard = 0; guard < 100; guard++)
            {
                entry.trackTime = Math.Max(to, 0f);
                entry.started = true;
                if (!Raise(entry, from, to))
                {
                    return;
                }
                TrackEntry next = entry.next;
                if (next == null || entry.trackTime + Epsilon < next.delay)
                {
                    return;
                }
                float over = Math.Max(entry.trackTime - next.delay, 0f);
                next.delay = 0f;
                tracks[entry.trackIndex] = next;
                entry = next;
                from = -1f;
                to = over;
            }
        }

        /// <summary>False when a handler cleared or replaced the entry.</summary>
        bool Raise(TrackEntry entry, float from, float to)
        {
            Animation animation = entry.animation;
            float duration = animation.duration;
            if (!entry.loop || duration <= 0f)
            {
                foreach (var animationEvent in animation.events)
                {
                    if (animationEvent.time > from + Epsilon && animationEvent.time <= to + Epsilon && !RaiseEvent(entry, animationEvent))
                    {
                        return false;
                    }
                }
                if (duration > from + Epsilon && duration <= to + Epsilon && !RaiseComplete(entry))
                {
                    return false;
                }
                return true;
            }
            for (int loop = Math.Max(0, (int)Math.Floor(from / duration)); loop * duration <= to + Epsilon; loop++)
            {
                float start = loop * duration;
                foreach (var animationEvent in animation.events)
                {
                    float time = start + animationEvent.time;
                    if (time > from + Epsilon && time <= to + Epsilon && !RaiseEvent(entry, animationEvent))
                    {
                        return false;
                    }
                }
                float end = start + duration;
                if (end > from + Epsilon && end <= to + Epsilon && !RaiseComplete(entry))
                {
                    return false;
                }
            }
            return true;
        }

        bool RaiseEvent(TrackEntry entry, Event animationEvent)
        {
            TrackEntryEventDelegate handler = Event;
            if (handler != null)
            {
                handler(entry, animationEvent);
            }
            return IsCurrent(entry);
        }

        bool RaiseComplete(TrackEntry entry)
        {
            TrackEntryDelegate handler = Complete;
            if (handler != null)
            {
                handler(entry);
            }
            return IsCurrent(entry);
        }

        bool IsCurrent(TrackEntry entry)
        {
            return entry.trackIndex < tracks.Count && tracks[entry.trackIndex] == entry;
        }
    }
}

namespace Spine.Unity
{
    public class MeshGenerator
    {
    }

    public class SkeletonDataAsset : ScriptableObject
    {
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        /// <summary>
        /// Resources path of the skeleton's animation data (a JSON file:
        /// {"animations": {"Name": {"duration": 2.0, "events": [{"name": "x", "time": 0.8}]}}}).
        /// </summary>
        public string skeletonDataPath;

        /// <summary>Played, on track 0, when the animation state is made.</summary>
        public string startingAnimation;
        public bool startingLoop;

        [NonSerialized]
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    Initialize();
                }
                return state;
            }
        }

        void Initialize()
        {
            state = new AnimationState(LoadAnimations(skeletonDataPath));
            EngineHost.OnFrame += Tick;
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.AddAnimation(0, startingAnimation, startingLoop, 0f);
            }
        }

        /// <summary>Runs once a frame: the animation moves while its object is active.</summary>
        void Tick()
        {
            if (this == null)
            {
                EngineHost.OnFrame -= Tick;
                return;
            }
            if (isActiveAndEnabled)
            {
                // Time.deltaTime goes straight in and nothing is applied to a skeleton;
                // spine-unity's SkeletonGraphic scales the time by its timeScale field and then
                // applies the state to its skeleton.
                state.Update(Time.deltaTime);
            }
        }

        static Dictionary<string, Animation> LoadAnimations(string path)
        {
            var animations = new Dictionary<string, Animation>();
            TextAsset asset = string.IsNullOrEmpty(path) ? null : Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                Debug.LogError("Skeleton data not found: " + path);
                return animations;
            }
            JsonData root = JsonMapper.ToObject(asset.text);
            if (!root.ContainsKey("animations"))
            {
                return animations;
            }
            JsonData list = root["animations"];
            foreach (string name in list.Keys)
            {
                JsonData data = list[name];
                float duration = data.ContainsKey("duration") ? ToFloat(data["duration"]) : 0f;
                var events = new List<Event>();
                if (data.ContainsKey("events"))
                {
                    JsonData eventList = data["events"];
                    for (int i = 0; i < eventList.Count; i++)
                    {
                        JsonData eventJson = eventList[i];
                        float time = eventJson.ContainsKey("time") ? ToFloat(eventJson["time"]) : 0f;
                        events.Add(new Event(new EventData((string)eventJson["name"]), time));
                    }
                }
                // A stable sort keeps the file's order for events at the same time.
                var ordered = new List<Event>();
                foreach (var animationEvent in events)
                {
                    int at = ordered.Count;
                    while (at > 0 && ordered[at - 1].time > animationEvent.time)
                    {
                        at--;
                    }
                    ordered.Insert(at, animationEvent);
                }
                animations[name] = new Animation(duration, ordered);
            }
            return animations;
        }

        static float ToFloat(JsonData value)
        {
            if (value.IsDouble)
            {
                return (float)(double)value;
            }
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (long)value;
            }
            return 0f;
        }
    }
}
