/*
 * Android device stand-in for UnitySendMessage: the activity's answers are queued and delivered
 * on the next frame to the "NativeInterface" GameObject, once it exists, as the engine delivers
 * messages sent from Java.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AndroidDevice
{
    public class UnitySendMessageQueue : MonoBehaviour
    {
        private const string ReceiverName = "NativeInterface";

        private readonly Queue<KeyValuePair<string, string>> messages = new Queue<KeyValuePair<string, string>>();

        public void Send(string methodName, string message)
        {
            messages.Enqueue(new KeyValuePair<string, string>(methodName, message));
        }

        private void Update()
        {
            GameObject receiver = GameObject.Find(ReceiverName);
            if (receiver == null) {
                return;
            }
            // Messages sent while these are delivered wait for the next frame.
            int count = messages.Count;
            for (int i = 0; i < count; i++) {
                KeyValuePair<string, string> message = messages.Dequeue();
                receiver.SendMessage(message.Key, message.Value);
            }
        }
    }
}
