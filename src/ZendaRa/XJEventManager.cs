/*
 * Routes events by XJEventType to multicast EventHandler delegates held in one dictionary, adding
 * and removing handlers per type and invoking them synchronously on post. The delayed variant
 * waits in a coroutine on a caller-supplied MonoBehaviour and then posts through the same path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ZendaRa {
    public class XJEventManager {
        private Dictionary<XJEventType, EventHandler> xjEventDictionary;

        public XJEventManager () {
            xjEventDictionary = new Dictionary<XJEventType, EventHandler> ();
        }

        public void AddListener (XJEventType eventType, EventHandler callback) {
            if (xjEventDictionary.ContainsKey (eventType)) {
                // Delegates combine, so adding the same handler twice makes it run twice per post.
                xjEventDictionary[eventType] += callback;
            } else {
                xjEventDictionary.Add (eventType, callback);
            }
        }

        public void RemoveListener (XJEventType eventType, EventHandler callback) {
            if (xjEventDictionary.ContainsKey (eventType)) {
                // The entry goes with its last handler, so later posts of the type only warn.
                xjEventDictionary[eventType] -= callback;
                if (xjEventDictionary[eventType] == null) {
                    xjEventDictionary.Remove (eventType);
                }
            } else {
                Debug.LogWarning ("移除时间回调失败，字典中无此类型事件");
            }
        }

        public void PostNotification (XJEventType eventType, object sender, EventArgs args) {
            if (xjEventDictionary.ContainsKey (eventType)) {
                // Handlers run in the order they were added. Lookup happens at post time, so a
                // delayed post reaches whoever is listening when the delay ends.
                xjEventDictionary[eventType] (sender, args);
            } else {
                Debug.LogWarning ("发送通知失败，无监听者");
            }
        }

        public void PostNotificationDelay (XJEventType eventType, object sender, EventArgs args, MonoBehaviour owner, float delayTime) {
            // The coroutine belongs to owner, so destroying or deactivating it before the delay
            // ends cancels the post.
            owner.StartCoroutine (PostNotification (eventType, sender, args, delayTime));
        }

        IEnumerator PostNotification (XJEventType eventType, object sender, EventArgs args, float delayTime) {
            if (delayTime > 0) {
                yield return new WaitForSeconds (delayTime);
            }
            PostNotification (eventType, sender, args);
        }

        public void RemoveAllListener (XJEventType eventType) {
            xjEventDictionary.Remove (eventType);
        }

    }
}
